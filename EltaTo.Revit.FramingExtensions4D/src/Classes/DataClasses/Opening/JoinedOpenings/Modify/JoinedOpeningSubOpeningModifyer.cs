/*
 * Lets the user pick one sub-opening inside a joined opening, opens the single-opening settings
 * window for it, and rebuilds the frame once the user accepts.
 * PromptToModifySubOpeningOfJoinedOpening resolves the picked element to its frame and the
 * sub-opening's uid. PromptToChangeOpeningParameters finds the FrameOpening by that uid and shows
 * the window through ModifyOpeningChooseConfigurationController. The framing work sits in a
 * callback the controller chains after its own AcceptChanges: the joined opening's trimmer and
 * king types are recomputed first, then FramingUpdater regenerates the frame.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
using System;
using System.Linq;
using EltaTo.ElementUtils;
using EltaTo.ProgressBar;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Modify;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.JoinedOpenings.Modify
{
    public class JoinedOpeningSubOpeningModifyer
    {
        #region Fields

        private UIDocument _uiDoc;
        private Document _doc;

        #endregion

        #region Constructors

        public JoinedOpeningSubOpeningModifyer(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
            _doc = uiDoc.Document;
        }

        #endregion

        #region Methods
        public Result PromptToModifySubOpeningOfJoinedOpening()
        {
            var result = Result.Succeeded;
            try
            {
                GLOBAL_SETTINGS.GlobalBeamsCache =
                                EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util.DefaultSettingsUtilities.InitMaterialClassTypes(_doc);

                WallAndFrames frame;
                string subOpeningUid;



                SingleOpeningInJoinedOpeningSelectionFilter openingFilter = new SingleOpeningInJoinedOpeningSelectionFilter();
                var selected = SelectionUtils.GetSelectedElementsOrPrompt(_uiDoc, openingFilter, Localization.GetString("messageSelectOpening"));
                // With more than one element preselected, the selection is cleared and the user is
                // prompted again; only a single picked element goes on.
                if (selected.Count > 1)
                {
                    SelectionUtils.ClearSelection(_uiDoc);
                    selected = SelectionUtils.GetSelectedElementsOrPrompt(_uiDoc, openingFilter, Localization.GetString("messageSelectOpening"));
                }
                if (selected.Count == 1)
                {
                    // Yields the frame and the uid of the sub-opening within the joined opening. A
                    // blank uid or a missing host ends the command with Succeeded and nothing
                    // changed.
                    frame = openingFilter.GetSelectedOpeningAndFrame(selected[0], out subOpeningUid);
                    if (!string.IsNullOrWhiteSpace(subOpeningUid))
                    {
                        if (frame != null && frame.FrameHost != null)
                        {

                            return PromptToChangeOpeningParameters(frame.Frames[0], frame.FrameHost, subOpeningUid, GLOBAL_SETTINGS.GlobalBeamsCache, selected[0]);
                        }
                    }


                }

            }
            catch
            {
            }
            return result;
        }

        private Result PromptToChangeOpeningParameters(TotalFrame frame, FramingHost frameHost, string openingUid, EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util.BeamTypesCahce beamCache, Element selectedElement)
        {
            try
            {

                if (frame != null)
                {
                    FrameOpening fOpening = SegmentsInFameExtensions.SearchOpening(frame, openingUid, frameHost);

                    if (fOpening != null)
                    {


                        // The method reports Succeeded once ShowModifyOpeningForm returns. The
                        // framing update lives in the lambda, which runs after the controller has
                        // applied the accepted configuration.
                        ShowModifyOpeningForm(fOpening, frame, _doc, beamCache, selectedElement, () =>
                        {

                            // Runs before UpdateFrame so the regenerated frame uses the trimmer
                            // and king types just recomputed for the changed sub-opening.
                            ExtendSillHeadersHack(frame, frameHost, openingUid);

                            var framingUppdater = new FramingUpdater(frameHost, frame);
                            framingUppdater.UpdateFrame(frame);


                        });

                        return Result.Succeeded;
                    }
                }


            }
            catch
            {
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
            }


            return Result.Succeeded;
        }

        /// <summary>
        /// Takes the first joined opening in the frame that contains the sub-opening with
        /// openingUid. It reassigns that opening's left and right custom trimmer and king types
        /// from GetTrimmerSettings and GetKingSettings for this frame and host. An exception stops
        /// the reassignment part-way and is not passed on.
        /// </summary>
        private static void ExtendSillHeadersHack(TotalFrame frame, FramingHost frameHost, string openingUid)
        {
            try
            {
                //hack, but should work fast

                var keyOpening =
                    frame.FrameOpenings.Where(x => x.IsJoinedOpening())
                        .FirstOrDefault(x => x.JoinedOpening.FindFrameOpening(openingUid) != null);
                var joinedOpening = keyOpening?.JoinedOpening;

                joinedOpening.LeftTrimmerManager.CustomTrimmerType = joinedOpening.GetTrimmerSettings(Frame.FrameSide.Left, frame, frameHost);
                joinedOpening.RightTrimmerManager.CustomTrimmerType = joinedOpening.GetTrimmerSettings(Frame.FrameSide.Right, frame, frameHost);

                joinedOpening.LeftKingManager.CustomKingType = joinedOpening.GetKingSettings(Frame.FrameSide.Left, frame, frameHost);
                joinedOpening.RightKingManager.CustomKingType = joinedOpening.GetKingSettings(Frame.FrameSide.Right, frame, frameHost);
            }
            catch
            {
            }

        }

        /// <summary>
        /// Builds a ModifyOpeningChooseConfigurationController for the opening and returns the
        /// window it creates. onOkAction runs after the controller's own AcceptChanges.
        /// </summary>
        public static MainWindow ShowModifyOpeningForm(FrameOpening fOpening, TotalFrame frame, Document doc, EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util.BeamTypesCahce beamCache, Element selectedElement, Action onOkAction)
        {
            return new ModifyOpeningChooseConfigurationController(fOpening, frame, doc, beamCache).ShowModifyOpeningForm(selectedElement, onOkAction);
        }



        #endregion
    }
}
