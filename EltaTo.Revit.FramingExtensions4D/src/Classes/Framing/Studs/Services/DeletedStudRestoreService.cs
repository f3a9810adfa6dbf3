/*
 * Clears the "DeleteThisElement" setting from framing beams in the hosts and frames found from the
 * user's selection, then rebuilds each frame through its updater so the cleared members can
 * reappear. Each of the three public methods pairs one private clearing helper with the same loop
 * over hosts and frames. The helpers differ only in which beam groups they reach: studs, cripples,
 * ridges and plates; all element groups; or nogging and plates only. Clearing must happen before
 * the update for each frame, and processing stops at the first update that reports true.
 */
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.UI;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    public class DeletedStudRestoreService
    {
        /// <summary>
        /// Restores studs, cripples, top and bottom ridges and plates, but not side segments or
        /// nogging.
        /// </summary>
        public static Result PromtToRestoreDeletedStuds(UIDocument uiDoc)
        {
            foreach (var wallAndFrames in FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc))
            {
                foreach (var frame in wallAndFrames.Frames)
                {
                    // The setting is removed first so that the following update sees these beams
                    // as kept rather than deleted.
                    ClearDeletedSetting(frame);
                    // The updater is chosen per host and frame pair, so frames on one host can use
                    // different updaters.
                    if (FramingUpdater.GetUpdaterForFrame(wallAndFrames.FrameHost, frame).UpdateFrame(frame, true))
                    {
                        // A true result ends the whole command at once, so remaining frames and
                        // hosts keep their deleted settings, while frames already handled stay
                        // cleared.
                        return Result.Cancelled;
                    }
                }
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Restores every beam group handled here, including side segments and nogging, using the
        /// same loop and cancel rule.
        /// </summary>
        public static Result PromtToRestoreDeletedFrameElements(UIDocument uiDoc)
        {
            foreach (var wallAndFrames in FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc))
            {
                foreach (var frame in wallAndFrames.Frames)
                {
                    ClearDeletedSettingElements(frame);
                    if (FramingUpdater.GetUpdaterForFrame(wallAndFrames.FrameHost, frame).UpdateFrame(frame, true))
                    {
                        return Result.Cancelled;
                    }
                }
            }
            return Result.Succeeded;
        }
        /// <summary>
        /// Restores only nogging and plate members; studs, cripples, ridges and side segments keep
        /// their deleted settings.
        /// </summary>
        public static Result PromtToRestoreDeletedPlatesAndNogging(UIDocument uiDoc)
        {
            foreach (var wallAndFrames in FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc))
            {
                foreach (var frame in wallAndFrames.Frames)
                {
                    ClearDeletedSettingPlates(frame);
                    if (FramingUpdater.GetUpdaterForFrame(wallAndFrames.FrameHost, frame).UpdateFrame(frame, true))
                    {
                        return Result.Cancelled;
                    }
                }
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Vertical and cripple beams are cleared outside any try, so an exception there leaves the
        /// public method. Ridge and plate groups are each guarded, so a failure in one still lets
        /// the later groups run.
        /// </summary>
        private static void ClearDeletedSetting(TotalFrame frame)
        {
            frame.VerticalSegmentGroups.SelectMany(x => x.Segments.SelectMany(y => y.ProfileCurve.GetAllFramingBeams()))
                .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            frame.GetAllCrippleManagers().SelectMany(x => x.GetAllSegments().SelectMany(y => y.ProfileCurve.GetAllFramingBeams()))
                .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            try
            {
                // Nodes without a ridge are skipped. An exception partway through leaves the
                // earlier beams in this group already cleared.
                frame.TopProfileNodes.Select(x => x.Ridge).Where(x => x != null).SelectMany(x => x.ProfileCurve.GetAllFramingBeams())
                .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            }
            catch { }
            try
            {
                frame.BottomProfileNodes.Select(x => x.Ridge).Where(x => x != null).SelectMany(x => x.ProfileCurve.GetAllFramingBeams())
                    .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            }
            catch { }
            try
            {
                frame.GetAllPlateSegments().Where(x => x != null).SelectMany(x => x.ProfileCurve.GetAllFramingBeams())
                    .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            }
            catch { }
        }
        /// <summary>
        /// Each group sits in its own try, so a nogging failure still lets the plates be cleared.
        /// </summary>
        private static void ClearDeletedSettingPlates(TotalFrame frame)
        {
            try
            {
                // The third flag is false here but true in the all-elements helper, so the two can
                // select different nogging managers.
                frame.GetNoggingManagers(true, true, false, false).SelectMany(x => x.GetAllSegments().SelectMany(y => y.ProfileCurve.GetAllFramingBeams()))
                .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            }
            catch { }

            try
            {
                frame.GetAllPlateSegments().Where(x => x != null).SelectMany(x => x.ProfileCurve.GetAllFramingBeams())
                    .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            }
            catch { }

        }

        /// <summary>
        /// Covers the same groups as the studs helper plus side segments and nogging. Only the
        /// vertical, side and cripple groups run unguarded.
        /// </summary>
        private static void ClearDeletedSettingElements(TotalFrame frame)
        {
            frame.VerticalSegmentGroups.SelectMany(x => x.Segments.SelectMany(y => y.ProfileCurve.GetAllFramingBeams()))
                .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));

            frame.SideSegments.SelectMany(x => x.ProfileCurve.GetAllFramingBeams())
                .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));

            frame.GetAllCrippleManagers().SelectMany(x => x.GetAllSegments().SelectMany(y => y.ProfileCurve.GetAllFramingBeams()))
                .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            try
            {
                frame.TopProfileNodes.Select(x => x.Ridge).Where(x => x != null).SelectMany(x => x.ProfileCurve.GetAllFramingBeams())
                .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            }
            catch { }
            try
            {
                frame.BottomProfileNodes.Select(x => x.Ridge).Where(x => x != null).SelectMany(x => x.ProfileCurve.GetAllFramingBeams())
                    .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            }
            catch { }
            try
            {
                frame.GetNoggingManagers(true, true, true, false).SelectMany(x => x.GetAllSegments().SelectMany(y => y.ProfileCurve.GetAllFramingBeams()))
                .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            }
            catch { }
            try
            {
                frame.GetAllPlateSegments().Where(x => x != null).SelectMany(x => x.ProfileCurve.GetAllFramingBeams())
                    .ForEachExt(x => x.RemoveSetting("DeleteThisElement"));
            }
            catch { }
        }
    }
}
