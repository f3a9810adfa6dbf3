using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;

/// <summary>
/// Lays the studs of a frame where the studs of another frame of the host stand (the main frame
/// that a secondary frame follows): one stud against each of the other frame's studs that falls
/// between this frame's end studs.
/// </summary>
public class AlignWithOtherFrameStudsCalculator : BySpacingStudCalculator, IStudsCalculator
{
    private readonly TotalFrame _otherFrame;

    public AlignWithOtherFrameStudsCalculator(WallFramingManager frameManager, TotalFrame otherFrame) : base(frameManager)
    {
        _otherFrame = otherFrame;
    }

    public new void GetLeftRightStudGroups(out VerticalFrameSegmentGroup leftVerticalSegmentGroup,
        out VerticalFrameSegmentGroup rightVerticalSegmentGroup)
    {
        leftVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Left, 0);
        rightVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Right, 0);
        if (!_frameManager.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AddStuds)
            return;

        var leftOrigin = TotalFrameUtils.GetLeftRightOrigin(_frameManager, FrameSide.Left);
        var rightOrigin = TotalFrameUtils.GetLeftRightOrigin(_frameManager, FrameSide.Right);
        if (leftOrigin == null || rightOrigin == null)
            return;

        var frameDir = _frameManager.FrameHost.Fv.LeftToRight;
        var bottomToTop = _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop;
        var start = leftOrigin.DotProduct(frameDir);
        var end = rightOrigin.DotProduct(frameDir);
        // The other frame's studs are taken on this frame's plane, from left to right, each place
        // once.
        List<XYZ> places = _otherFrame.GetStudSegments(false)
            .Where(x => x?.ProfileCurve?.Curve != null)
            .Select(x => _frameManager.DatumPlane.PointProjectionOnPlane(x.ProfileCurve.GetStartPoint()))
            .Where(x => x.DotProduct(frameDir).IsMoreAndNotEqual(start) && x.DotProduct(frameDir).IsLessAndNotEqual(end))
            .OrderBy(x => x.DotProduct(frameDir))
            .ToList();
        XYZ previous = null;
        foreach (var place in places)
        {
            if (previous != null && previous.DotProduct(frameDir).IsDoublesEqual(place.DotProduct(frameDir)))
                continue;

            AddNewSegment(Line.CreateBound(place, place + bottomToTop), leftVerticalSegmentGroup, FrameSide.Left);
            previous = place;
        }
    }
}
