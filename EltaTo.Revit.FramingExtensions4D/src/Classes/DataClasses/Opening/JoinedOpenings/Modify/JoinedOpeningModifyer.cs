/*
 * Lets the user pick a join inside a joined opening by its trimmer, edit that join's configuration
 * in a modal window, and rebuild the framing. PromptToModifyJoinedOpening refreshes the global
 * beam type cache, resolves the picked trimmer to its frame and joined opening, and passes them to
 * PromptToChangeOpeningParameters. There the configuration is edited through
 * ModifyJoinedOpeningChooseConfigurationController. It is then copied into the picked join alone
 * or into every join that shared the original GUID, depending on the constructor flag, and
 * FramingUpdater regenerates the frame. UpdateSingleOpening is a static helper that persists the
 * frame, refreshes one opening and persists again.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Actions;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.AdditionalOpeningUpdaters;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using EltaTo.ProgressBar;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.JoinedOpenings.Modify
{
    public class JoinedOpeningModifyer
    {
        #region Fields

        private readonly UIDocument _uiDoc;
        private readonly Document _doc;
        /// <summary>
        /// When true, an accepted edit is copied to every in-between join of the same joined
        /// opening whose config GUID matched the edited one. When false, only the picked join
        /// changes.
        /// </summary>
        private readonly bool _modifyAllJoinsOfSameConfiguration;
        #endregion

        #region Constructors

        public JoinedOpeningModifyer(UIDocument uiDoc, bool modifyAllJoinsOfSameConfiguration)
        {
            _modifyAllJoinsOfSameConfiguration = modifyAllJoinsOfSameConfiguration;
            _uiDoc = uiDoc;
            _doc = uiDoc.Document;
        }

        #endregion

        #region Methods
        public Result PromptToModifyJoinedOpening()
        {
            var result = Result.Succeeded;
            try
            {


                // The cache is rebuilt on each run, stored globally and passed down to the
                // configuration window.
                GLOBAL_SETTINGS.GlobalBeamsCache =
                                  EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util.DefaultSettingsUtilities.InitMaterialClassTypes(_doc);


                WallAndFrames frames;
                FrameOpening openingframe;
                Element trimmer = FramedHostObjectSelectionManager.GetSingleJoinedOpeningFromTrimmerAndFrame(_uiDoc, out openingframe, out frames);
                // The selection is cleared right after the pick, whether or not a frame was found.
                SelectionUtils.ClearSelection(_uiDoc);
                if (frames != null && frames.FrameHost != null)
                {
                    // A frame without a main layer is not edited; FrameHostStructureChanged is
                    // called on the host and the command reports Cancelled.
                    if (frames.Frames[0].LayerInfo.MainLayer == null)
                    {
                        FrameActionUtils.FrameHostStructureChanged(frames.FrameHost);
                        return Result.Cancelled;
                    }
                    return PromptToChangeOpeningParameters(frames, openingframe, trimmer, GLOBAL_SETTINGS.GlobalBeamsCache);

                }

            }
            catch
            {
                return Result.Failed;
            }
            // An exception is reported to Revit as Failed.
            return result;
        }


        private Result PromptToChangeOpeningParameters(WallAndFrames selectedFrame, FrameOpening joinedOpening, Element selectedTrimmer, EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util.BeamTypesCahce beamCache)
        {
            try
            {
                if (selectedFrame != null && selectedFrame.Frames != null && selectedFrame.Frames.Count > 0 && selectedFrame.Frames[0].CommonWallFrameInfo != null)
                {
                    TotalFrame frame = selectedFrame.Frames[0];
                    FramingHost frameHost = selectedFrame.FrameHost;


                    var joinedOpeningFrame = joinedOpening.JoinedOpening;
                    // Maps the picked trimmer element to its in-between join. A null join, or a
                    // join without a config, ends in Cancelled.
                    var trimmer = joinedOpeningFrame.GetInbetweenByTrimmer(selectedTrimmer);


                    JoinedOpeningConfig originalConfig = null;

                    if (trimmer != null)
                    {
                        originalConfig = trimmer.Config;
                    }
                        if (originalConfig != null)
                    {
                        // Captured before the window opens because ShowModifyOpeningForm appends
                        // "Instance" to this config's GUID while editing. It is the key for
                        // finding the other joins that share the configuration.
                        string originalGuid = originalConfig.GUID;
                        var co = new ModifyJoinedOpeningChooseConfigurationController(frame, frameHost, _doc, beamCache);
                        // Passed by ref. On OK it is either the same object with its edits and its
                        // original name and GUID restored, or the other configuration the user
                        // selected.
                        if (co.ShowModifyOpeningForm(ref originalConfig))
                        {

                            if (_modifyAllJoinsOfSameConfiguration)
                            {
                                foreach (InBetweenVerticalOpeningJoin joinedOpeningInBetween in joinedOpeningFrame.InBetweens.InBetweens)
                                {
                                    if (joinedOpeningInBetween.Config != null && joinedOpeningInBetween.Config.GUID == originalGuid)
                                    {
                                        // Each matching join gets its own XML clone, so a later
                                        // change to one join's config leaves the others as they
                                        // are.
                                        joinedOpeningInBetween.Config = ObjectCopier.CloneXML(originalConfig);
                                    }
                                }
                            }
                            else
                            {
                                trimmer.Config = ObjectCopier.CloneXML(originalConfig);
                            }

                            var framingUppdater = new FramingUpdater(frameHost, frame);

                            if (!framingUppdater.UpdateFrame(frame))
                            {
                                return Result.Succeeded;
                            }


                        }
                    }
                    return Result.Cancelled;
                }
                

            }
            catch
            {
                return Result.Failed;
            }
            finally
            {
                // Sits in finally, so the progress bar is hidden on every exit path, including the
                // catch.
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
            }


            return Result.Succeeded;
        }




        /// <summary>
        /// Persists the frame onto the updater's main layer before Init, then runs
        /// SingleOpeningShortUpdater for the one opening. Unless that returns Cancelled, a full
        /// UpdateFrame follows only when HasSplitingHorizontals finds such horizontals, and the
        /// frame is persisted again. Passing startProgress as false skips starting the progress
        /// bar, but the comment text is set either way.
        /// </summary>
        public static Result UpdateSingleOpening(FrameOpening fOpening, TotalFrame frame, FramingHost frameHost, FramingUpdater framingUpdater, bool startProgress = true)
        {

            try
            {
                frame.PersistOn(frameHost, framingUpdater.MainLayer);
                framingUpdater.Init(frame);



                if (startProgress)
                {
                    FramingUpdater.StartProgress(true, "", true);
                }

                Progress.SetComment(Localization.GetString("messageUpdatingFrameOpenings"));

                var shortUpdater = new SingleOpeningShortUpdater(framingUpdater);
                var result = shortUpdater.UpdateSingleOpening(fOpening);
                if (result != Result.Cancelled)
                {
                    if (VerticalFreeNoggingsFromHorSplitter.HasSplitingHorizontals(frame))
                    {
                        framingUpdater.UpdateFrame(frame);
                    }
                    frame.PersistOn(frameHost, framingUpdater.MainLayer);

                }
                return result;

            }
            catch
            {
                return Result.Failed;
            }

            
            return Result.Succeeded;
        }

        #endregion
    }
}
