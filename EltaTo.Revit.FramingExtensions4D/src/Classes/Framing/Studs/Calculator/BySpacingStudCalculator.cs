using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Intersect;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;

/// <summary>
/// Lays the studs of a frame at the configured spacing between its end studs: from the left end,
/// from the right end, or from both ends toward the middle. Each stud runs across the host's
/// profile, from the bottom edge to the top edge at its place.
/// </summary>
public class BySpacingStudCalculator : IStudsCalculator
{
    protected readonly WallFramingManager _frameManager;

    public BySpacingStudCalculator(WallFramingManager frameManager)
    {
        _frameManager = frameManager;
    }

    public void GetLeftRightStudGroups(out VerticalFrameSegmentGroup leftVerticalSegmentGroup,
        out VerticalFrameSegmentGroup rightVerticalSegmentGroup)
    {
        leftVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Left, 0);
        rightVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Right, 0);
        if (!_frameManager.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AddStuds)
            return;

        var leftOrigin = TotalFrameUtils.GetLeftRightOrigin(_frameManager, FrameSide.Left);
        var rightOrigin = TotalFrameUtils.GetLeftRightOrigin(_frameManager, FrameSide.Right);
        var info = _frameManager.Frame.CommonWallFrameInfo;
        var spacing = info.Spacing;
        if (leftOrigin == null || rightOrigin == null || !spacing.IsMoreAndNotEqual(0))
            return;

        var frameDir = _frameManager.FrameHost.Fv.LeftToRight;
        var length = PointUtils.GetDistance(leftOrigin, rightOrigin, frameDir);
        var first = info.DGL1.IsMoreAndNotEqual(0) ? info.DGL1 : spacing;
        var firstFromRight = info.DGR1.IsMoreAndNotEqual(0) ? info.DGR1 : spacing;
        // A stud's members are laid to the right of its place, so the places of the studs laid
        // from the right end stand a stud's width further left, to stand as the left ones mirrored.
        var width = new BlockAnalyzer(_frameManager.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.Block, _frameManager.Frame, _frameManager.FrameHost.Document).GetBlockWidth(true);
        var rightPlacesOrigin = rightOrigin - frameDir * width;
        switch (info.StudSpacingType)
        {
            case SpacingType.End:
                AddStuds(rightVerticalSegmentGroup, rightPlacesOrigin, frameDir.Negate(), firstFromRight, spacing, length, FrameSide.Right);
                break;
            case SpacingType.Both:
            case SpacingType.FreeBoth:
                // Each side is laid up to the middle; a stud of the right side that would fall
                // within half a spacing of the last left stud is left out.
                AddStuds(leftVerticalSegmentGroup, leftOrigin, frameDir, first, spacing, length / 2, FrameSide.Left);
                var lastLeft = first + spacing * (leftVerticalSegmentGroup.Segments.Count - 1);
                var rightLimit = leftVerticalSegmentGroup.Segments.Any() ? length - width - lastLeft - spacing / 2 : length;
                AddStuds(rightVerticalSegmentGroup, rightPlacesOrigin, frameDir.Negate(), firstFromRight, spacing, rightLimit, FrameSide.Right);
                break;
            default:
                AddStuds(leftVerticalSegmentGroup, leftOrigin, frameDir, first, spacing, length, FrameSide.Left);
                break;
        }
    }

    /// <summary>
    /// A stud at every spacing from the origin, starting at the first distance, while it stays
    /// inside the limit.
    /// </summary>
    private void AddStuds(VerticalFrameSegmentGroup group, XYZ origin, XYZ direction, double first, double spacing,
        double limit, FrameSide side)
    {
        for (var distance = first; distance.IsLessAndNotEqual(limit); distance += spacing)
        {
            var segment = CreateSegmentAt(origin + direction * distance, group.Segments.Count + 1, side);
            if (segment != null)
                group.Segments.Add(segment);
        }
    }

    /// <summary>
    /// Adds a stud on the given line's place to the group.
    /// </summary>
    protected void AddNewSegment(Line newLocation, VerticalFrameSegmentGroup group, FrameSide side)
    {
        var segment = CreateSegmentAt(newLocation.GetEndPoint(0), group.Segments.Count + 1, side);
        group.Segments.Add(segment ?? new VerticalFrameSegment(newLocation, group.Segments.Count + 1, side));
    }

    /// <summary>
    /// Moves a stud to the given line's place, across the profile there.
    /// </summary>
    protected void Relocate(VerticalFrameSegment segment, Line newLocation)
    {
        var moved = CreateSegmentAt(newLocation.GetEndPoint(0), segment.Number, segment.Side);
        segment.ProfileCurve.SetCurve(moved?.ProfileCurve.GetLine() ?? newLocation);
        if (moved != null)
        {
            segment.TopUID = moved.TopUID;
            segment.BottomUID = moved.BottomUID;
        }
    }

    /// <summary>
    /// The stud through the point: from the lowest to the highest crossing of the host's profile
    /// along the frame's bottom-to-top direction, joined to the plate segments it meets.
    /// </summary>
    private VerticalFrameSegment CreateSegmentAt(XYZ point, int number, FrameSide side)
    {
        var bottomToTop = _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop;
        var plane = _frameManager.DatumPlane;
        var intersectManager = new IntersectManager(_frameManager.FrameHostProfile.Profile, plane);
        var crossings = intersectManager.Intersect(LineUtils.NewLineUnbound(plane.PointProjectionOnPlane(point), bottomToTop));
        if (crossings == null || crossings.Count < 2)
            return null;

        crossings.Sort(new XYZ_ByDirectionComparer(bottomToTop));
        List<XYZ> points = plane.PushPointsOnPlane(crossings);
        var segment = new VerticalFrameSegment(LineUtils.NewLineBound(points.First(), points.Last()), number, side);
        var segmentConnector = ConnectsToTopBottomProfileHelper.GetFromFrame(_frameManager.Frame, 0);
        segment.TopUID = segmentConnector.GetConnectedTopSegmentUid(points.Last());
        segment.BottomUID = segmentConnector.GetConnectedBottomSegmentUid(points.First());
        return segment;
    }
}
