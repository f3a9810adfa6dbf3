using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;

public partial class RidgeUpdaterBase
{
    /// <summary>
    /// The line of the first ridge stud of a node: the ridge's line carried along the frame to
    /// the node's end of the segment (orientation: 0 the segment's start, 1 its end; a given
    /// orientation is kept), its top end (bottom end for a bottom node) laid on the segment's
    /// line. For a top node the end is the one the node's two segments share; otherwise the end
    /// farther along the direction.
    /// </summary>
    protected Line GetInsertCurve(Ridge ridge, ProfileNode node, ProfileSegment segment, XYZ direction, out int orientation,
        int givenOrientation = -1)
    {
        bool isBottom = node is BottomProfileNode;
        Curve segmentCurve = isBottom ? GetBottomSegmentCurve(segment) : GetTopSegmentCurve(segment);
        if (givenOrientation == 0 || givenOrientation == 1)
        {
            orientation = givenOrientation;
        }
        else if (node is TopProfileNode topNode)
        {
            orientation = GetNeededEndPontForProfileNode(topNode, segmentCurve);
        }
        else
        {
            orientation = segmentCurve.GetEndPoint(1).DotProduct(direction) >= segmentCurve.GetEndPoint(0).DotProduct(direction) ? 1 : 0;
        }

        XYZ nodePoint = segmentCurve.GetEndPoint(orientation);
        Line ridgeLine = ridge?.ProfileCurve?.GetCurve() as Line;
        if (ridgeLine == null)
        {
            return null;
        }

        XYZ shift = _fv.LeftToRight * (nodePoint - ridgeLine.GetEndPoint(0)).DotProduct(_fv.LeftToRight);
        Line insertCurve = LineUtils.NewLineBound(ridgeLine.GetEndPoint(0) + shift, ridgeLine.GetEndPoint(1) + shift);
        return isBottom
            ? FixBottomRidgeCurveWhenPushedToSide(insertCurve, segmentCurve, ridge)
            : FixTopRidgeCurveWhenPushedToSide(insertCurve, segmentCurve, ridge);
    }

    /// <summary>
    /// A ridge stud pushed to the side of its node ends, at its top, on the line of the top
    /// segment it stands under; its bottom stays.
    /// </summary>
    protected Line FixTopRidgeCurveWhenPushedToSide(Line curve, Curve topSegmentCurve, Ridge ridge)
    {
        return MoveEndToSegment(curve, topSegmentCurve, true);
    }

    /// <summary>
    /// A ridge stud pushed to the side of its node starts, at its bottom, on the line of the
    /// bottom segment it stands on; its top stays.
    /// </summary>
    protected Line FixBottomRidgeCurveWhenPushedToSide(Line curve, Curve bottomSegmentCurve, Ridge ridge)
    {
        return MoveEndToSegment(curve, bottomSegmentCurve, false);
    }

    private Line MoveEndToSegment(Line curve, Curve segmentCurve, bool topEnd)
    {
        if (curve == null || segmentCurve == null)
        {
            return curve;
        }

        XYZ start = curve.GetEndPoint(0);
        XYZ end = curve.GetEndPoint(1);
        XYZ d = end - start;
        XYZ q = segmentCurve.GetEndPoint(0);
        XYZ e = segmentCurve.GetEndPoint(1) - q;
        double denominator = d.CrossProduct(e).DotProduct(_fv.Normal);
        if (System.Math.Abs(denominator) < 1e-9)
        {
            return curve;
        }

        XYZ hit = start + d * ((q - start).CrossProduct(e).DotProduct(_fv.Normal) / denominator);
        bool endIsTop = end.DotProduct(_fv.BottomToTop) >= start.DotProduct(_fv.BottomToTop);
        bool moveEnd = endIsTop == topEnd;
        XYZ kept = moveEnd ? start : end;
        if (hit.IsAlmostEqualTo(kept))
        {
            return curve;
        }

        return moveEnd ? LineUtils.NewLineBound(start, hit) : LineUtils.NewLineBound(hit, end);
    }
}
