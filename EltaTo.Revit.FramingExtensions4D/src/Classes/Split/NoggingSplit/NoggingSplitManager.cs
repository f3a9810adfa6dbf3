using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split.NoggingSplit
{
    /// <summary>
    /// The splits of a frame's noggings: each names the row of noggings (its index among the
    /// frame's nogging managers) and the nogging's number in the row (over the row's first array,
    /// then its second), is stored on the frame with the plate splits, and lays the nogging as
    /// pieces between its splits. Splits made by the automatic nogging split are marked as such.
    /// </summary>
    public static class NoggingSplitManager
    {
        /// <summary>
        /// Removes the frame's nogging splits; true when there was any.
        /// </summary>
        public static bool DeleteNoggingSplits(TotalFrame frame)
        {
            var splits = frame?.SplitsOfFrame?.Splits;
            if (splits == null)
            {
                return false;
            }

            return splits.RemoveAll(IsNoggingSplit) > 0;
        }

        private static bool IsNoggingSplit(SegmentSplitInfo split)
        {
            var settings = split?.Settings;
            return settings != null && (settings.ContainsKey(SettingsConstants.SplitReasonIsAutoNoggingSplit)
                || settings.ContainsKey(SettingsConstants.IndexOfNoggingsInNoggingManager)
                || settings.ContainsKey(SettingsConstants.NoggingNumber));
        }

        /// <summary>
        /// Asks for a stud (the one selected, or else picked), then a nogging of its frame, and
        /// splits the nogging where the stud crosses it. Cancelled when either is not picked, the
        /// stud does not cross the nogging or the user stopped the update.
        /// </summary>
        public static Result PromptToSplitNogging(UIDocument uiDoc)
        {
            WallAndFrames hostAndFrame = StudSelectionManager.GetSingleFrameFromStud(uiDoc, out FamilyInstance stud,
                FramingLocalizationUtils.GetString("messagePickStudForNoggingSplit", "Select the stud to split the nogging at"),
                new VerticalJoistOrStudLineSelectionFilter(uiDoc.Document), false);
            TotalFrame frame = stud == null ? null : hostAndFrame?.GetFrameOfElement(stud.UniqueId);
            if (frame == null)
            {
                return Result.Cancelled;
            }

            FamilyInstance nogging = StudSelectionManager.GetSingleStud(uiDoc, frame, new OnlyNoggingsSelectionFilter(frame),
                FramingLocalizationUtils.GetString("messageSelectNoggingForSplit", "Select the nogging to split"));
            return nogging == null ? Result.Cancelled : Split(hostAndFrame.FrameHost, frame, stud, nogging);
        }

        /// <summary>
        /// The nogging is split where the plane through the start of the stud's line, across the
        /// frame's start-to-end direction, crosses it, and the frame is updated. Cancelled when the
        /// nogging is no nogging of the frame's rows, the plane misses it or the user stopped the
        /// update.
        /// </summary>
        public static Result Split(FramingHost frameHost, TotalFrame frame, FamilyInstance stud, FamilyInstance nogging)
        {
            var rows = frame.NoggingManagers?.Managers ?? new List<NoggingsManager>();
            int row = rows.FindIndex(x => x.GetAllSegments().Any(y => y.ProfileCurve?.FramingBeamsMngr?.IsBeamPresent(nogging.UniqueId) == true));
            var noggings = row < 0 ? new List<HorizontalFrameSegment>() : rows[row].GetAllSegments();
            int number = noggings.FindIndex(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(nogging.UniqueId));
            Line line = number < 0 ? null : noggings[number].ProfileCurve.GetCurve() as Line;
            double offset = line == null
                ? double.NaN
                : SplitPlateUtilities.Intersect(line, Plane.CreateByNormalAndOrigin(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                    stud.GetLocationCurveLineAsCopy().GetEndPoint(0)));
            if (double.IsNaN(offset))
            {
                return Result.Cancelled;
            }

            frame.SplitsOfFrame ??= new FrameSplits();
            frame.SplitsOfFrame.Splits.Add(NewSplit(frameHost, row, number, line, offset));
            return FramingUpdater.GetUpdaterForFrame(frameHost, frame).UpdateFrame(frame, true) ? Result.Cancelled : Result.Succeeded;
        }

        /// <summary>
        /// A split of the nogging of the row (by its number there), whose line is given, at the
        /// distance from its start.
        /// </summary>
        internal static SegmentSplitInfo NewSplit(FramingHost frameHost, int row, int number, Line nogging, double offset)
        {
            var split = new SegmentSplitInfo
            {
                SplitOffset = offset,
                SplitPlane = PlaneAt(frameHost, nogging, offset),
                SplitReason = SplitReasons.TopBottomPlateSplit,
                SplitPlateType = SplitPlateTypes.OneWithNumber
            };
            split.Settings[SettingsConstants.IndexOfNoggingsInNoggingManager] = row;
            split.Settings[SettingsConstants.NoggingNumber] = number;
            return split;
        }

        /// <summary>
        /// The splits the frame stores for the nogging of the row (by its number there), whose
        /// line is given; a split read back without its plane takes it again across the nogging at
        /// its distance from the nogging's start.
        /// </summary>
        internal static List<SegmentSplitInfo> GetSplits(FramingHost frameHost, TotalFrame frame, int row, int number, Line nogging)
        {
            var splits = (frame.SplitsOfFrame?.Splits ?? new List<SegmentSplitInfo>())
                .Where(x => x.GetSettingInt(SettingsConstants.IndexOfNoggingsInNoggingManager) == row
                            && x.GetSettingInt(SettingsConstants.NoggingNumber) == number)
                .ToList();
            foreach (SegmentSplitInfo split in splits.Where(x => x.SplitPlane == null))
            {
                split.SplitPlane = PlaneAt(frameHost, nogging, split.SplitOffset);
            }

            return splits;
        }

        private static FrameDatumPlane PlaneAt(FramingHost frameHost, Line nogging, double offset)
        {
            XYZ direction = nogging.Direction.Normalize();
            return new FrameDatumPlane(frameHost, Plane.CreateByNormalAndOrigin(direction, nogging.GetEndPoint(0) + direction * offset));
        }
    }
}
