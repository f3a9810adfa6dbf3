using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Bounds;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;

/// <summary>
/// Lines the studs up with the openings of a frame: beside each opening the studs continue the
/// grid of its top cripples at the frame's spacing, outward from both sides, clear of the
/// opening's outermost trimmer or king stud, to the middle between two openings or to the
/// frame's end. A frame without openings is laid by the standard rule it is given.
/// </summary>
public class NoharaStudsCalculator : BySpacingStudCalculator, IStudsCalculator
{
    private readonly IStudsCalculator _standardCalculator;
    private readonly FrameBoxes _frameBoxes;

    public NoharaStudsCalculator(WallFramingManager frameManager, IStudsCalculator standardCalculator,
        FrameBoxes frameBoxes) : base(frameManager)
    {
        _standardCalculator = standardCalculator;
        _frameBoxes = frameBoxes ?? new FrameBoxes();
    }

    /// <summary>
    /// The frame's tool settings lay its studs from both sides of its openings.
    /// </summary>
    public static bool IsSettingsActive(TotalFrame frame)
    {
        return StudsBetweenOpeningOptions.Get(frame)?.FromBothSidesOfOpenings == true;
    }

    public new void GetLeftRightStudGroups(out VerticalFrameSegmentGroup leftVerticalSegmentGroup,
        out VerticalFrameSegmentGroup rightVerticalSegmentGroup)
    {
        var frameDir = _frameManager.FrameHost.Fv.LeftToRight;
        var leftOrigin = TotalFrameUtils.GetLeftRightOrigin(_frameManager, FrameSide.Left);
        var rightOrigin = TotalFrameUtils.GetLeftRightOrigin(_frameManager, FrameSide.Right);
        var spacing = _frameManager.Frame.CommonWallFrameInfo.Spacing;
        var openings = GetOpeningBounds();
        if (!openings.Any() || leftOrigin == null || rightOrigin == null || !spacing.IsMoreAndNotEqual(0))
        {
            _standardCalculator.GetLeftRightStudGroups(out leftVerticalSegmentGroup, out rightVerticalSegmentGroup);
            return;
        }

        leftVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Left, 0);
        rightVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Right, 0);
        if (!_frameManager.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AddStuds)
            return;

        var end = rightOrigin.DotProduct(frameDir);
        var origin = leftOrigin - frameDir * leftOrigin.DotProduct(frameDir);
        var ranges = openings
            .Select(x => new
            {
                SideStart = Position(x.SideBounds.Plane1, x.SideBounds.Plane2, frameDir, true),
                SideEnd = Position(x.SideBounds.Plane1, x.SideBounds.Plane2, frameDir, false),
                CrippleStart = Position(x.CrippleBounds.Plane1, x.CrippleBounds.Plane2, frameDir, true),
                CrippleEnd = Position(x.CrippleBounds.Plane1, x.CrippleBounds.Plane2, frameDir, false)
            })
            .OrderBy(x => x.SideStart)
            .ToList();
        // A run toward the left stops half a spacing short of the last stud placed before it.
        var lastPlaced = leftOrigin.DotProduct(frameDir);
        for (var i = 0; i < ranges.Count; i++)
        {
            var range = ranges[i];
            var leftLimit = i == 0 ? lastPlaced : lastPlaced + spacing / 2;
            AddStuds(leftVerticalSegmentGroup, range.CrippleStart, range.SideStart, leftLimit, -1, spacing, origin, frameDir);

            var rightLimit = i == ranges.Count - 1 ? end : (range.SideEnd + ranges[i + 1].SideStart) / 2;
            lastPlaced = AddStuds(rightVerticalSegmentGroup, range.CrippleEnd, range.SideEnd, rightLimit, 1, spacing, origin, frameDir)
                         ?? range.SideEnd;
        }
    }

    /// <summary>
    /// Each opening's side bounds with its top cripple zone; the side bounds stand for the
    /// cripple zone of an opening that has none.
    /// </summary>
    private List<OpeningSideBounds> GetOpeningBounds()
    {
        var doc = _frameManager.FrameHost.Document;
        var sideProvider = new HorizontalOpeningBoundsProvider(_frameManager.Frame, doc,
            StudsBetweenOpeningOptions.Get(_frameManager.Frame) ?? new StudsBetweenOpeningOptions());
        var crippleProvider = new HorizontalOpeningBoundsByTopCrippleZoneProvider(_frameManager.Frame, doc);
        var bounds = new List<OpeningSideBounds>();
        foreach (var fOpening in _frameManager.Frame.FrameOpenings)
        {
            var sides = sideProvider.GetOpeningBound(fOpening);
            if (sides?.Plane1 == null || sides.Plane2 == null)
                continue;

            var cripples = crippleProvider.GetOpeningBound(fOpening);
            if (cripples?.Plane1 == null || cripples.Plane2 == null)
                cripples = sides;
            bounds.Add(new OpeningSideBounds(sides, cripples, fOpening));
        }

        return bounds;
    }

    private static double Position(Plane first, Plane second, XYZ frameDir, bool lower)
    {
        var a = first.Origin.DotProduct(frameDir);
        var b = second.Origin.DotProduct(frameDir);
        return lower ? System.Math.Min(a, b) : System.Math.Max(a, b);
    }

    /// <summary>
    /// A stud at every spacing from the grid origin in the direction given (1 to the right, -1 to
    /// the left), from the first place clear of the opening's side while it stays short of the
    /// limit; places in a gap of the frame are left out. Gives the place of the last stud added.
    /// </summary>
    private double? AddStuds(VerticalFrameSegmentGroup group, double gridOrigin, double side, double limit, int direction,
        double spacing, XYZ origin, XYZ frameDir)
    {
        var bottomToTop = _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop;
        double? last = null;
        for (var position = gridOrigin + direction * spacing;
             direction > 0 ? position.IsLessAndNotEqual(limit) : position.IsMoreAndNotEqual(limit);
             position += direction * spacing)
        {
            if (!(direction * (position - side)).IsMoreAndNotEqual(0))
                continue;

            var place = _frameManager.DatumPlane.PointProjectionOnPlane(origin + frameDir * position);
            var line = Line.CreateBound(place, place + bottomToTop);
            if (line.IsLineIntersectingBoxes(_frameBoxes.GapBoxes, true))
                continue;

            AddNewSegment(line, group, group.Side);
            last = position;
        }

        return last;
    }
}
