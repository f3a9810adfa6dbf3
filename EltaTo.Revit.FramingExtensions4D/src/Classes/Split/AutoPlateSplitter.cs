using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split;

/// <summary>
/// Splits the top and bottom plates, covers and pads of a frame into pieces no longer than the
/// longest timber, storing the splits on the frame and rebuilding its plates.
/// </summary>
public static class AutoPlateSplitter
{
    /// <summary>
    /// Replaces the frame's earlier automatic splits with new ones, one longest timber apart from
    /// each plate's start, and updates the frame when a split changed. Returns true when the user
    /// stopped the update.
    /// </summary>
    public static bool AutoSplitAndUpdate(WallFramingManager frameManager, bool startNewProgress)
    {
        TotalFrame frame = frameManager.Frame;
        frame.SplitsOfFrame ??= new FrameSplits();
        int removed = frame.SplitsOfFrame.Splits.RemoveAll(x => x.SplitReason == SplitReasons.TopBottomPlateSplit
            && x.GetSettingBool(SettingsConstants.SplitReasonIsAutoPlateSplitWithFreeDistance));

        var splits = new List<SegmentSplitInfo>();
        AddSplits(splits, frameManager, frame.GetTopPlateSegments(false), StudType.TopStud);
        AddSplits(splits, frameManager, frame.GetBottomPlateSegments(false), StudType.BottomStud);
        AddSplits(splits, frameManager, frame.GetTopCoverPlateSegments(), StudType.TopCover);
        AddSplits(splits, frameManager, frame.GetBottomPadSegments(), StudType.BottomPad);
        frame.SplitsOfFrame.Splits.AddRange(splits);

        if (removed == 0 && splits.Count == 0)
        {
            return false;
        }

        FramingUpdater.GetUpdaterForFrame(frameManager.FrameHost, frame).UpdateFrame(frame, startNewProgress, null, false, null, false);
        return EltaTo.ProgressBar.Progress.IsShown && EltaTo.ProgressBar.Progress.WasTerminatedByUser;
    }

    /// <summary>
    /// Gives each split the lengthening of the plate ends meeting at it, mirrored for a split
    /// counted from the frame's right end, and marks it as made by the plate split settings.
    /// </summary>
    public static List<SegmentSplitInfo> CalculateAdditionalDataAndMirroredSplits(AutoSplitSettings settings, List<SegmentSplitInfo> splits)
    {
        var result = new List<SegmentSplitInfo>();
        foreach (SegmentSplitInfo split in splits)
        {
            bool fromRight = split.HasSetting(SettingsConstants.SplitIsFromLeftWallEnd) && !split.GetSettingBool(SettingsConstants.SplitIsFromLeftWallEnd);
            AutoSplitPlateData data = settings.LengthenData ?? new AutoSplitPlateData();
            split.SetSplitLengtheningData(fromRight ? data.GetReversed() : data);
            split.Settings[SettingsConstants.SplitReasonIsAutoPlateSplit] = true;
            result.Add(split);
        }

        return result;
    }

    private static void AddSplits(List<SegmentSplitInfo> result, WallFramingManager frameManager, List<ProfileSegment> segments, StudType plateType)
    {
        TotalFrame frame = frameManager.Frame;
        bool isPadOrCover = plateType == StudType.TopCover || plateType == StudType.BottomPad;
        bool isTop = plateType == StudType.TopStud || plateType == StudType.TopCover;
        var settings = new AutoSplitSettings(frame.CommonWallFrameInfo.ToolsSettings, isPadOrCover);
        if (settings.MaximumPlateLength <= 0)
        {
            return;
        }

        foreach (ProfileSegment segment in segments.Where(x => x?.ProfileCurve?.Curve != null))
        {
            double length = segment.ProfileCurve.GetLength();
            XYZ start = segment.ProfileCurve.GetStartPoint();
            XYZ direction = segment.ProfileCurve.GetVector().Normalize();
            // A pad's or cover's pieces are numbered after the plates of the segment it lies on.
            int plateCountOffset = isPadOrCover
                ? frame.GetPlateCount(frame.GetAssociatedTopBottomPlateSegmentFromPadOrCover(segment, plateType), plateType.GetTopBottomPlateFromPadCover())
                : 0;
            int beamCount = segment.ProfileCurve.FramingBeamsMngr?.FramingBeams?.Count ?? 0;

            var newSplits = new List<SegmentSplitInfo>();
            foreach (double position in settings.GetSplitPositions(length))
            {
                XYZ point = start + direction * position;
                for (int plateNumber = 0; plateNumber < beamCount; plateNumber++)
                {
                    var split = new SegmentSplitInfo
                    {
                        SplitPlane = new FrameDatumPlane(frameManager.FrameHost, Plane.CreateByNormalAndOrigin(direction, point)),
                        SplitReason = SplitReasons.TopBottomPlateSplit,
                        SplitPlateType = SplitPlateTypes.OneWithNumber
                    };
                    split.Settings[isTop ? SettingsConstants.SplitTop : SettingsConstants.SplitBottom] = true;
                    split.Settings[SettingsConstants.PlateNumber] = plateNumber + plateCountOffset;
                    split.Settings[SettingsConstants.SplitReasonIsAutoPlateSplitWithFreeDistance] = true;
                    split.SetSerializedSetting(SettingsConstants.AutoPlateSplitWithFreeDistanceSplitPoint, new[] { point.X, point.Y, point.Z });
                    newSplits.Add(split);
                }
            }

            result.AddRange(CalculateAdditionalDataAndMirroredSplits(settings, newSplits));
        }
    }
}
