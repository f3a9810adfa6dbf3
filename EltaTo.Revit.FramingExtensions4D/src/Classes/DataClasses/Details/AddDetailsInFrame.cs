/*
 * Applies one frame-details configuration to the frames of the selected framed hosts and rebuilds
 * their details. ShowAddDetails gathers and sorts the hosts and drops frames that belong to
 * framing groups. For hosts taken as a whole, it also drops frames that already carry a
 * configuration. It then asks for a configuration in AddDetailsView and hands hosts and
 * configuration to AddDetailsInFrame. AddUpdateDetails visits each frame under a progress window:
 * it assigns a copy of the configuration, deletes the frame's details, rebuilds them through the
 * frame's updater, writes the framing mark and persists. UpdateDetails skips the dialog and the
 * filtering and passes the hosts to UpdateDetailsInFrame.
 */
using EltaTo.CollectionExtensions;
using EltaTo.ElementUtils;
using EltaTo.ProgressBar;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details
{

    /// <summary>
    /// Holds the document, the hosts and the configuration for a single AddUpdateDetails run.
    /// </summary>
    public class AddDetailsInFrame
    {
        private Document _doc;
        private readonly List<WallAndFrames> _frames;
        private FrameDetailsConfiguration _detailsConfiguration;
        public AddDetailsInFrame(Document doc, List<WallAndFrames> frames, FrameDetailsConfiguration detailsConfiguration)
        {
            _doc = doc;
            _frames = frames;
            _detailsConfiguration = detailsConfiguration;
        }
        /// <summary>
        /// fromModifyDetails changes only the progress texts. Returns Succeeded after every frame
        /// is processed. Returns Cancelled as soon as a frame's UpdateDetails reports true, or
        /// after an exception has been shown in a dialog. Frames processed before either event stay
        /// persisted.
        /// </summary>
        public Result AddUpdateDetails(bool fromModifyDetails)
        {
            try
            {
                var phase1String = Ac.Mui.Localization.GetString("globalMessageAddingDetails");
                var phase2String = Ac.Mui.Localization.GetString("globalMessageAddingDetailsMulti");
                if (fromModifyDetails)
                {
                    phase1String = Ac.Mui.Localization.GetString("globalMessageUpdatingDetails");
                    phase2String = Ac.Mui.Localization.GetString("globalMessageUpdatingDetailsMulti");
                }

                // The progress window opened here is hidden by the finally block on every exit
                // path, including the early Cancelled return inside the loop.
                EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.FramingUpdater.StartProgress(true, phase1String, true);

                FrameDetailsConfigurationUtils.IsAllTypesValid(_detailsConfiguration, DefaultSettingsUtilities.InitMaterialClassTypes(_doc, false));
                // Hosts with a null Frames list are left out of the total and skipped by the loop
                // below. For example, two walls with 3 and 2 frames give a status running from
                // "1/5" to "5/5".
                var countAll = _frames.Where(x => x.Frames != null).Sum(x => x.Frames.Count);

                var i = 0;
                foreach (WallAndFrames w in _frames)
                {
                    if (w.Frames == null) continue;
                    foreach (TotalFrame f in w.Frames)
                    {
                        // The pre-increment makes the first status show 1 rather than 0, so the
                        // last one equals countAll.
                        Progress.SetStatus(string.Format(phase2String, ++i, countAll));
                        // The frame gets the result of ObjectCopier.CloneXML, not
                        // _detailsConfiguration itself. AssignDetailsConfiguration stores the
                        // settings objects it receives on the frame's managers, so frames would
                        // otherwise hold the same instances.
                        AssignDetailsConfiguration(f, ObjectCopier.CloneXML(_detailsConfiguration));
                        var frameUpdater = FramingUpdater.GetUpdaterForFrame(w.FrameHost, f);
                        // The frame's existing details are deleted before UpdateDetails runs, so
                        // the rebuild starts from a frame without them.
                        FramingUpdater.DeleteAllDetails(f, _doc);
                        var res = frameUpdater.UpdateDetails(false);
                        // A true result ends the whole run. The current frame gets no mark and is
                        // not persisted, and the frames after it are not visited.
                        if (res)
                        {
                            return Result.Cancelled;
                        }

                        var mark = frameUpdater.GetFrameMarker();
                        mark.WriteFramingMarkForDetails(frameUpdater._frameManager.Frame);
                        // Each frame is persisted inside the loop, one at a time, after its mark
                        // is written.
                        frameUpdater.PersistChanges();


                    }
                }
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                // The error is only shown; execution then falls through to the Cancelled return
                // after the finally block.
                TaskDialog.Show("Error", ex.Message);
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// For each of the four managers, creates one from the matching configuration part when it
        /// is missing, or otherwise replaces only its settings, so other state on an existing
        /// manager is kept. The flag pairs passed are (true, false) for details on plates, (false,
        /// true) for details on studs and (false, false) for holes on plates. Any exception is
        /// swallowed, leaving the frame with whatever was assigned before it.
        /// </summary>
        public static void AssignDetailsConfiguration(TotalFrame frame, FrameDetailsConfiguration detailsConfiguration)
        {

            try
            {
                var conf = detailsConfiguration;

                frame.FrameDetailsId = new FrameDetailsIdentity(conf);
                if (frame.DetailsOnHorizontalManager == null)
                {
                    frame.DetailsOnHorizontalManager = new VerticalHolesManager(conf.DetailsOnPlates, true, false);
                }
                else frame.DetailsOnHorizontalManager.VertHoleSettings = conf.DetailsOnPlates;

                if (frame.DetailsOnStudsJoistsManager == null)
                {
                    frame.DetailsOnStudsJoistsManager = new VerticalHolesManager(conf.DetailsOnStud, false, true);
                }
                else frame.DetailsOnStudsJoistsManager.VertHoleSettings = conf.DetailsOnStud;

                if (frame.VerticalHoleManager == null)
                {
                    frame.VerticalHoleManager = new VerticalHolesManager(conf.HolesOnPlates, false, false);
                }
                else frame.VerticalHoleManager.VertHoleSettings = conf.HolesOnPlates;

                if (frame.AdditionalDetailsManager == null)
                {
                    frame.AdditionalDetailsManager = new EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails.AdditionalDetailsManager(conf.AdditionalDetails);
                }
                else frame.AdditionalDetailsManager.Settings = conf.AdditionalDetails;
            }
            catch { }
        }
    }
    /// <summary>
    /// Command entry points that build the host list from the current selection and start an add or
    /// update run.
    /// </summary>
    public static class AddDetailsShow
    {
        /// <summary>
        /// Add Additional Details, Previously added details will be cleared
        /// </summary>
        public static Result ShowAddDetails(Document doc, string addDetailsTitle, string editDetailsTitle)
        {
            // The hosts are read from the current selection, then sorted by level and id, which
            // sets the order in which frames are processed and counted in the progress status.
            var uidoc = new UIDocument(doc);
            var hosts = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(doc, uidoc, initFramePlatesConfigsIfNeeded: false);
            hosts = SortUtilities.SortByLevelAndId(hosts);
            SelectionUtils.ClearSelection(uidoc);

            // Frames that belong to a framing group are removed before any further filtering.
            hosts = Analysis.Frame.Groups.FrameGroupUtils.FilterOutFramesInFramingGroup(hosts);

            //From All Frames Remove Already Initialized
            hosts.Where(x => x.IsAllFramesFromHost).ForEachExt(x =>
            {
                // Only hosts whose frames were all taken from the host lose their configured
                // frames. Frames picked one by one are kept even when already configured.
                x.Frames.RemoveAll(frame => frame.GetConfigurationType() != DefaultConfig.Config.ConfigurationType.NONE);
            });
            //From All Host Frames take the one that does not have already existing settings
            hosts.RemoveAll(x => x.Frames.Count == 0);
            // When no frames remain, the method returns Cancelled without showing the dialog.
            if (hosts.Any())
            {
                // The provider calls GetLastUsedConfigurationName on request, so the dialog can
                // read the last-used name again after the editor has changed it.
                var lastUsedProvider =
                    new EltaTo.Common.ValueProviders.Implementations.FuncProvider<string>(
                        FrameDetailsConfigurationRepository.GetLastUsedConfigurationName);

                var repo = FrameDetailsConfigurationRepository.GetRepository();
                var addDetailsViewModel = new AddDetailsViewModel(
                    repo,
                    editConfiguration: () => FrameDetailsShowConfiguration.ShowConfigurationWindow(doc, editDetailsTitle),
                    setLastUsedConfiguration: FrameDetailsConfigurationRepository.SetLastUsedConfigurationName,
                    lastUsedProvider);

                var addDetailsView = new AddDetailsView(addDetailsViewModel)
                {
                    Title = addDetailsTitle
                };


                var result = addDetailsView.ShowDialog();
                // Cancel or closing the window without OK yields false here, and the run does not
                // start.
                if (!result.Value) return Result.Cancelled;

                var configName = addDetailsViewModel.SelectedConfiguration;
                // The dialog returns only a name; a name the repository cannot resolve to a
                // configuration ends in Cancelled.
                var configuration = repo.GetConfiguration(configName);


                if (configuration != null)
                {
                    return new AddDetailsInFrame(doc, hosts, configuration).AddUpdateDetails(false);
                }
            }
            return Result.Cancelled;
        }
        /// <summary>
        /// Unlike ShowAddDetails, this path shows no dialog and neither drops grouped frames nor
        /// drops already configured frames.
        /// </summary>
        public static Result UpdateDetails(Document doc)
        {
            var uidoc = new UIDocument(doc);
            var hosts = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(doc, uidoc, initFramePlatesConfigsIfNeeded: false);
            hosts = SortUtilities.SortByLevelAndId(hosts);
            SelectionUtils.ClearSelection(uidoc);

            if (hosts.Any())
            {

                return new UpdateDetailsInFrame(doc, hosts).UpdateDetails();
            }
            return Result.Cancelled;
        }
    }
}
