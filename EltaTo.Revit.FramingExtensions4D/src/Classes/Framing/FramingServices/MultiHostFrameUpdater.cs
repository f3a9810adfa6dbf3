/*
 * Re-runs the update of existing frames on one or more framed hosts. The parameterless overload
 * collects hosts and their frames from the current selection of studs or hosts, sorts them by
 * level and id, clears the selection and hands them to the list overload. The list overload shows
 * a cancellable progress window and walks each host's frames in sorted order. It re-reads a host's
 * frames from the element when a cache flag keyed by the host's UniqueId is set. Each frame with a
 * main layer is updated inside its own transaction group, which is merged on success and rolled
 * back on error or cancel. The first error is reported in a dialog and ends the run with Failed,
 * and a user cancel ends it with Cancelled.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;

using System;


using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.InsertElements;
using EltaTo.ProgressBar;
using EltaTo.Revit.FramingExtensions4D.Classes.Actions;
using EltaTo.Revit.FramingExtensions4D.Classes.Cache;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities.Extensions;
using Ac.Mui;

#region NAMESPACE CLASS
namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public class MultiHostFrameUpdater
    {
        #region Constructor
        /// <summary>
        /// Document of the UIDocument passed in, kept alongside it for transaction groups.
        /// </summary>
        readonly Document _doc;
        readonly UIDocument _uiDoc;
        public MultiHostFrameUpdater(UIDocument uiDoc)
        {
            _doc = uiDoc.Document;
            _uiDoc = uiDoc;
        }
        #endregion Constructor

        /// <summary>
        /// Exceptions thrown while collecting or sorting the selection are swallowed and leave
        /// Succeeded. A Failed or Cancelled from the list overload is passed through unchanged.
        /// </summary>
        public Result UpdateFrame()
        {
            Result result = Result.Succeeded;
            try
            {
                List<WallAndFrames> selectedWalls =
                    FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_doc, _uiDoc);
                // Hosts are updated in level-then-id order, and the progress counter follows this
                // order.
                selectedWalls = SortUtilities.SortByLevelAndId(selectedWalls);
                // The selection is cleared before any frame is changed.
                SelectionUtils.ClearSelection(_uiDoc);

                result = UpdateFrame(selectedWalls);
                
            }
            catch
            {

            }
            finally
            {
                // Hides the progress window on every exit, including when the selection step
                // throws before the list overload runs.
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }

            return result;
        }

        /// <summary>
        /// An empty list shows no progress and returns Succeeded. The result changes only through
        /// the early returns, which give Failed on an update error or Cancelled on a user cancel. A
        /// swallowed exception also leaves Succeeded.
        /// </summary>
        public Result UpdateFrame(List<WallAndFrames> selectedWalls)
        {
            Result result = Result.Succeeded;

            try
            {
                
                if (selectedWalls.Count > 0)
                {
                    // One progress window, with a cancel button, covers all hosts and frames.
                    Progress.Show(Localization.GetString("messageUpdatingFrame"), true, false);
                    Progress.ShowCancelButton();

                    int counter = 0;
                    foreach (WallAndFrames wallAndFrames in selectedWalls)
                    {
                        // The counter is pre-incremented, so with 3 hosts the status reads 1 of 3,
                        // then 2 of 3, then 3 of 3, each with the host's id and mark.
                        Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageUpdatingMultipleFrames"),
                            ++counter, selectedWalls.Count,
                            wallAndFrames.FrameHost.DirectFrameHost.Id.IntOrLong(),
                            wallAndFrames.FrameHost.DirectFrameHost.GetMark()));

                        //Refresh infos if necessary

                        if (!GlobalCache.CacheManager.IsSet("HostFramesModifiedRefreshIfCollectedFrameInfoPrior-" + wallAndFrames.FrameHost.DirectFrameHost.UniqueId))
                        {
                            //Nevide postavljen da su parametri promijenjeni za host. Dakle svi su OK
                        }
                        else
                        {
                            //Change in conditions. Refresh from disk information
                            wallAndFrames.Frames = TotalFrameUtils.GetTotalFramesFromElement(wallAndFrames.FrameHost);
                        }

                        // Fixed to Update, so the action check below runs the updater for every
                        // frame that has a main layer.
                        FrameAction selectedAction = FrameAction.Update;

                        // Frames are put in the order SortFrames defines before any of them is
                        // updated.
                        wallAndFrames.SortFrames();
                        foreach (TotalFrame totalFrame in wallAndFrames.Frames)
                        {
                            // Frames without layer info or a main layer skip the updater and go to
                            // the host-structure branch below.
                            if (totalFrame.LayerInfo != null && totalFrame.LayerInfo.MainLayer is not null)
                            {
                                // Commits the shared transaction first, then opens a group around
                                // this frame's work. A failing Start is ignored.
                                GlobalTransaction.CommitOnlyTransaction();
                                TransactionGroup transGroup = new(_doc);
                                try
                                {
                                    transGroup.Start(ConfigAppDomain.GetComponentDisplayName() + "Inner");
                                }
                                catch { }

                                GlobalTransaction.CommitTransactionWallPlus();

                                // The exception is held rather than rethrown, so the group can be
                                // closed before the error is reported.
                                Exception updateError = null;
                                try
                                {
                                    if (selectedAction == FrameAction.Update)
                                    {
                                        FramingUpdater framingUpdater =
                                            new(wallAndFrames.FrameHost,
                                                totalFrame);

                                        framingUpdater.UpdateFrame(totalFrame,
                                            headerFromWrongSideOnVirtualLayers: false);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    updateError = ex;
                                }

                                // Commits the updater's changes inside the group before deciding
                                // whether to keep them.
                                GlobalTransaction.CommitTransactionWallPlus();

                                try
                                {
                                    // Rolls back on an update error or a user cancel. Otherwise
                                    // Assimilate merges the group's transactions into one.
                                    if (updateError != null || (Progress.IsShown && Progress.WasTerminatedByUser))
                                    {
                                        transGroup.RollBack();
                                    }
                                    else
                                    {
                                        transGroup.Assimilate();
                                    }
                                }
                                catch
                                {
                                }

                                // Runs after the group is rolled back. It shows the exception
                                // message and stops the whole run with Failed, so later frames and
                                // hosts are left as they are.
                                if (updateError != null)
                                {
                                    if (Progress.IsShown)
                                    {
                                        Progress.Hide(true);
                                    }
                                    TaskDialog.Show(ConfigAppDomain.GetComponentDisplayName(), updateError.Message);
                                    return Result.Failed;
                                }

                                // Checked after the rollback, so the cancelled frame's changes are
                                // undone and no further frame is processed.
                                if (Progress.IsShown && Progress.WasTerminatedByUser)
                                {
                                    return Result.Cancelled;
                                }

                                // The view is refreshed between frames only when more than one
                                // host is being updated.
                                if (selectedWalls.Count > 1)
                                {
                                    DocumentRefreshUtils.RefreshActiveView(_uiDoc);
                                }
                            }
                            else
                            {
                                // The progress window is hidden while FrameHostStructureChanged
                                // runs and shown again afterwards without a status text.
                                Progress.Hide(false);

                                wallAndFrames.FrameHost.FrameHostStructureChanged();

                                Progress.Show(false, false);
                            }
                        }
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
                    Progress.Hide(true);
                }
            }

            // Reached when every frame was processed or an exception was swallowed; in both cases
            // the result is Succeeded.
            return result;
        }
    }

    #endregion NAMESPACE CLASS
}
