/*
 * Lets the user pick a stud, then edits the details of the frame found from it. The frame's
 * current detail settings become a configuration, its family types are checked, and it is shown in
 * the configuration window through a repository for a single frame. Only a valid configuration
 * that the user confirms is applied to that host through AddDetailsInFrame. Every other path
 * returns Cancelled.
 */
using System;
using System.Collections.Generic;
using EltaTo.Common.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ProgressBar;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    /// <summary>
    /// Edits the details of the single frame reached from a selected stud.
    /// </summary>
    public class ModifyDetailsInFrame
    {
        private readonly Document _doc;
        private readonly WallAndFrames _hostAndFrames;
        /// <summary>
        /// Settings are read from this frame, but the whole host is handed to the updater.
        /// </summary>
        private readonly TotalFrame _frame;

        private ModifyDetailsInFrame(Document doc, WallAndFrames hostAndFrames)
        {
            _doc = doc;
            _hostAndFrames = hostAndFrames;
            // Only the first frame of the selected host is edited.
            _frame = hostAndFrames.Frames[0];
        }

        /// <summary>
        /// Returns Cancelled when nothing is applied or an error occurs; the progress bar is always
        /// hidden afterwards.
        /// </summary>
        private Result Modify()
        {
            try
            {
                var frameDetailsConfiguration = FrameDetailsConfigurationUtils.GetDetailsConfigurationFromFrameConfiguration(_frame);
                if (frameDetailsConfiguration!= null)
                {
                    frameDetailsConfiguration.IsModifyInstanceConfiguration = true;
                    // The check uses a fresh type cache from the document. The window returns its
                    // own configuration object, and the later check uses that object's IsValid,
                    // not this one.
                    frameDetailsConfiguration.IsValid = FrameDetailsConfigurationUtils.IsAllTypesValid(frameDetailsConfiguration, DefaultSettingsUtilities.InitMaterialClassTypes(_doc));
                    
                    var repository = FrameDetailsConfigurationRepositoryModifyInstance.GetRepository(frameDetailsConfiguration);
                    // The lambda supplies the frame's own configuration name in place of the
                    // repository's stored last used name.
                    var result =
                        FrameDetailsShowConfiguration.ShowConfigurationWindow(_doc, "", out var rframeDetailsConfiguration,
                            repository, () => frameDetailsConfiguration.ConfigurationName);
                    // A Failed result, when the document has no framing, still passes here. The
                    // returned configuration is then null, so nothing is applied.
                    if (result != Result.Cancelled)
                    {
                        // Invalid configurations, meaning ones with types missing from the
                        // project, are never applied.
                        if (rframeDetailsConfiguration != null && rframeDetailsConfiguration.IsValid)
                        {
                            var updater = new AddDetailsInFrame(_doc, new List<WallAndFrames> { _hostAndFrames }, rframeDetailsConfiguration);
                            // The updater's result is returned unchanged, and the finally block
                            // still hides any progress bar.
                            return updater.AddUpdateDetails(true);
                        }
                    }
                }
                    
                    
                
               
            }
            catch
            {
                //ignored
            }
            finally
            {
                if (EltaTo.ProgressBar.Progress.IsShown)
                {
                    EltaTo.ProgressBar.Progress.Hide(true);
                }
            }
            
            
            
            return Result.Cancelled;
        }

        public static Result PromptToModifyDetails(Document doc)
        {
            // A null selection ends here with Cancelled, before any frame settings are read.
            var selectedData = WallStudSelectionManager.GetSingleFrameFromStud(new UIDocument(doc), false, false);
            if (selectedData != null)
            {
                var result = new ModifyDetailsInFrame(doc, selectedData);
                return result.Modify();
            }
            return Result.Cancelled;
        }
    }
}
