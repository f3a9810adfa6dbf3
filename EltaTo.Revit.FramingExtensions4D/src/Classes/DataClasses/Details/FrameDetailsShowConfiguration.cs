/*
 * Opens the main framing configuration window in a details-only mode and reports the chosen
 * configuration. ShowConfigurationWindow builds two type caches from the document and returns
 * Failed when no beam check passes. It then fills in the default repository and last-used-name
 * function. Show adjusts MainWindow: it hides the config type and material class controls, shows
 * the update-with-frame checkbox, and returns the selection only when the dialog is accepted.
 * GLOBAL_SETTINGS.GlobalBeamsCache is shared state written on both paths.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EltaTo.Common.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Validation;
using EltaTo.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using EltaTo.Repository.Configuration;


namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public static class FrameDetailsShowConfiguration
    {
        /// <summary>
        /// The selected configuration is discarded, so callers get only the Result.
        /// </summary>
        public static Result ShowConfigurationWindow(Document doc, string title)
        {
            return ShowConfigurationWindow(doc, title, out _);
        }
        
        /// <summary>
        /// Passing a FrameDetailsConfigurationRepositoryModifyInstance changes the OK button
        /// behaviour in Show. Passing null uses the user folder repository and the stored last used
        /// name.
        /// </summary>
        public static Result ShowConfigurationWindow(Document doc, string title, out FrameDetailsConfiguration currentlySelectedConfiguration, FrameDetailsConfigurationRepository repository = null, Func<string> getLastUsedConfigurationName = null)
        {
            currentlySelectedConfiguration = null;
            // The global cache holds the line-based beam types, the local one every detail type.
            GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(doc, true);
            // The onlyLineBased flag is the only difference between the two calls.
            var beamCache = DefaultSettingsUtilities.InitMaterialClassTypes(doc, onlyLineBased: false);

            //First check if there are any loaded framing instances, if there is none, show info message box and exit.
            if(!GLOBAL_SETTINGS.IsAnyBeamPresentIfNoPromptToLoadAlsoInitDetails(doc, ref beamCache))
            {
                return Result.Failed;
            }


            if (repository == null)
            {
                repository = FrameDetailsConfigurationRepository.GetRepository();
            }

            
            if (getLastUsedConfigurationName == null)
            {
                getLastUsedConfigurationName = FrameDetailsConfigurationRepository.GetLastUsedConfigurationName;
            }
            
            // The global line-based cache becomes Show's beamCache argument, and the all-types
            // cache becomes globalDetails.
            return Show(GLOBAL_SETTINGS.GlobalBeamsCache, beamCache, doc, title, repository, getLastUsedConfigurationName, out currentlySelectedConfiguration);
        }
        
        
        private static Result Show(BeamTypesCahce beamCache, BeamTypesCahce globalDetails, Document doc, string title, FrameDetailsConfigurationRepository repository, Func<string> getLastUsedConfigurationName, out FrameDetailsConfiguration currentlySelectedConfiguration)
        {
            currentlySelectedConfiguration = null;
            try
            {
                GLOBAL_SETTINGS.GlobalBeamsCache = beamCache;
                var mainForm = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
                var validator = new FrameCongihurationMissingTypesValidator(mainForm, doc, null);

                // The handler is detached before Init, so selection changes raised while Init
                // fills the list do not reach it.
                mainForm.cbConfigs.SelectionChanged -= mainForm.cbConfigs_SelectionChanged;

                mainForm.Init(doc, beamCache, globalDetails, true, repository, getLastUsedConfigurationName, 160);
                
                // Closing through the missing-types report yields Succeeded with a null selection.
                if (mainForm.FromWasClosedByMissingTypesReport)
                {
                    return Result.Succeeded;
                }
                
                mainForm.SetTitle(title);
                mainForm.Width = 1110;
                mainForm.Height = 750;
                mainForm.labelConfigType.Visibility = Visibility.Collapsed;
                mainForm.cbConfigType.Visibility = Visibility.Collapsed;
                mainForm.cbUpdateDetailsWithFrameUpdate.Visibility = Visibility.Visible;
                
                mainForm.HideMaterialClass();

                // For an instance-modify repository the OK button is relabelled and its default
                // click handler removed.
                if (repository is FrameDetailsConfigurationRepositoryModifyInstance)
                {
                    mainForm.buttonOk.Content = Localization.GetString("buttonOK");
                    mainForm.buttonOk.Click -= mainForm.buttonOK_Click;
                }
                
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(mainForm, "FramingConfigurationWindowSettings.xml", true, true);

                
                // A cancelled or closed dialog falls through to Succeeded with a null selection,
                // as does any exception. Callers must test currentlySelectedConfiguration rather
                // than the Result.
                if (mainForm.ShowDialog().Value)
                {
                    currentlySelectedConfiguration = mainForm.GetCurrentlySelectedConfiguration();
                    return Result.Succeeded;
                }

                mainForm = null;
                beamCache = null;
                globalDetails = null;
            }
            catch
            {
                //ignore
            }


            return Result.Succeeded;
        }
        
        
        
        
    }
}
