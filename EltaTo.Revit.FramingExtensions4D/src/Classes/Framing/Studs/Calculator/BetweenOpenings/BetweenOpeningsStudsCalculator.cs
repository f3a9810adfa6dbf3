using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Bounds;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;

/// <summary>
/// Lays the studs of a frame at its spacing from the sides of its openings instead of from its
/// ends: between the left end and the first opening from that opening's left side toward the
/// left end, after each opening from its right side toward the next opening or the right end.
/// A frame without openings is laid from its ends by plain spacing. The openings are bounded by
/// the outer face of their outermost trimmer or king stud.
/// </summary>
public class BetweenOpeningsStudsCalculator : BySpacingStudCalculator, IStudsCalculator
{
    public BetweenOpeningsStudsCalculator(WallFramingManager frameManager) : base(frameManager)
    {
    }

    public new void GetLeftRightStudGroups(out VerticalFrameSegmentGroup leftVerticalSegmentGroup,
        out VerticalFrameSegmentGroup rightVerticalSegmentGroup)
    {
        var frameDir = _frameManager.FrameHost.Fv.LeftToRight;
        var bounds = new HorizontalOpeningBoundsProvider(_frameManager.Frame, _frameManager.FrameHost.Document,
            StudsBetweenOpeningOptions.Get(_frameManager.Frame) ?? new StudsBetweenOpeningOptions()).GetOpeningPlanes();
        var leftOrigin = TotalFrameUtils.GetLeftRightOrigin(_frameManager, FrameSide.Left);
        var rightOrigin = TotalFrameUtils.GetLeftRightOrigin(_frameManager, FrameSide.Right);
        var spacing = _frameManager.Frame.CommonWallFrameInfo.Spacing;
        if (!bounds.Any() || leftOrigin == null || rightOrigin == null || !spacing.IsMoreAndNotEqual(0))
        {
            base.GetLeftRightStudGroups(out leftVerticalSegmentGroup, out rightVerticalSegmentGroup);
            return;
        }

        leftVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Left, 0);
        rightVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Right, 0);
        if (!_frameManager.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AddStuds)
            return;

        var start = leftOrigin.DotProduct(frameDir);
        var end = rightOrigin.DotProduct(frameDir);
        // Each opening's two sides, from left to right along the frame.
        var sides = bounds
            .Select(x => new { x.Side, Position = x.Plane.Origin.DotProduct(frameDir) })
            .OrderBy(x => x.Position)
            .ToList();
        var firstLeft = sides.FirstOrDefault(x => x.Side == FrameSide.Left);
        if (firstLeft != null)
            AddStudsBetween(leftVerticalSegmentGroup, firstLeft.Position, start, -1, spacing, leftOrigin, frameDir);

        foreach (var right in sides.Where(x => x.Side == FrameSide.Right))
        {
            var next = sides.FirstOrDefault(x => x.Side == FrameSide.Left && x.Position.IsMoreAndNotEqual(right.Position));
            AddStudsBetween(rightVerticalSegmentGroup, right.Position, next?.Position ?? end, 1, spacing, leftOrigin, frameDir);
        }
    }

    /// <summary>
    /// A stud at every spacing from the side, in the direction given (1 to the right, -1 to the
    /// left), while it stays short of the limit.
    /// </summary>
    private void AddStudsBetween(VerticalFrameSegmentGroup group, double from, double limit, int direction, double spacing,
        XYZ leftOrigin, XYZ frameDir)
    {
        var bottomToTop = _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop;
        var origin = leftOrigin - frameDir * leftOrigin.DotProduct(frameDir);
        for (var position = from + direction * spacing;
             direction > 0 ? position.IsLessAndNotEqual(limit) : position.IsMoreAndNotEqual(limit);
             position += direction * spacing)
        {
            var place = _frameManager.DatumPlane.PointProjectionOnPlane(origin + frameDir * position);
            AddNewSegment(Line.CreateBound(place, place + bottomToTop), group, group.Side);
        }
    }
}
