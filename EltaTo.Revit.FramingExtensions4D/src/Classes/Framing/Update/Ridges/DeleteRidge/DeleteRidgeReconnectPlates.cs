using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.FramingClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.DeleteRidge;

/// <summary>
/// Keeps the corners whose ridge stud is left out because it would stand over an opening
/// instead of reaching the opening's bottom, and joins the two plates of each such corner once
/// the ridges are done: the lower plate's beams are carried on to the line of the higher plate.
/// </summary>
public class DeleteRidgeReconnectPlates
{
    private readonly Document _doc;
    private readonly FrameVectors _fv;
    private readonly List<OrientedXYZBox> _boxes;
    private readonly ProtectionZones _protectionZones;
    private readonly List<CornerRidgeHelper> _cornersToReconnect = new List<CornerRidgeHelper>();

    public DeleteRidgeReconnectPlates(Document doc, FrameVectors fv, List<OrientedXYZBox> boxes, ProtectionZones protectionZones)
    {
        _doc = doc;
        _fv = fv;
        _boxes = boxes ?? new List<OrientedXYZBox>();
        _protectionZones = protectionZones;
    }

    /// <summary>
    /// The corner is kept for reconnection when the ridge's line, or either face of the ridge's
    /// first member, crosses an opening box.
    /// </summary>
    public void CornerCrippleRidgeMissesOpeningBottom(Curve insertCurve, CornerRidgeHelper corner, CustomConnectionBase block, double layerWidth)
    {
        if (insertCurve == null || corner?.HigherSegment == null || corner.LowerSegment == null)
            return;

        var line = LineUtils.NewLineBound(insertCurve.GetEndPoint(0), insertCurve.GetEndPoint(1));
        var halfWidth = block?.Definition == null ? 0 : block.Definition.GetFirstItemSideWidth(_doc, layerWidth) / 2;
        var lines = new List<Line>
        {
            line,
            line.MoveLine(_fv.LeftToRight * halfWidth),
            line.MoveLine(_fv.LeftToRight.Negate() * halfWidth)
        };
        var boxes = _boxes.Concat(_protectionZones?.OpeningElementBoxes ?? new List<OrientedXYZBox>()).ToList();
        if (lines.Any(l => boxes.Any(box => box.IsIntersecting(l, true))) && !_cornersToReconnect.Contains(corner))
            _cornersToReconnect.Add(corner);
    }

    /// <summary>
    /// Moves the end of each lower plate beam that is nearer the corner to where its line meets
    /// the line of the higher plate.
    /// </summary>
    public void Reconnect(Document doc)
    {
        foreach (var corner in _cornersToReconnect)
        {
            var higher = corner.HigherSegment.ProfileCurve?.GetCurve();
            if (higher == null)
                continue;

            var higherLine = Line.CreateUnbound(higher.GetEndPoint(0), (higher.GetEndPoint(1) - higher.GetEndPoint(0)).Normalize());
            foreach (var beam in corner.LowerSegment.GetAllBeams(doc))
            {
                if (!(beam.Location is LocationCurve location) || !(location.Curve is Line beamLine))
                    continue;

                var unbound = Line.CreateUnbound(beamLine.GetEndPoint(0), beamLine.Direction);
                if (unbound.Intersect(higherLine, out IntersectionResultArray results) != SetComparisonResult.Overlap || results == null || results.Size == 0)
                    continue;

                var meet = results.get_Item(0).XYZPoint;
                var start = beamLine.GetEndPoint(0);
                var end = beamLine.GetEndPoint(1);
                // The end toward the higher plate is the one that moves.
                if ((start - end).DotProduct(corner.TowardLowerSegment) < 0)
                    start = meet;
                else
                    end = meet;
                if (!start.IsAlmostEqualTo(end))
                    location.Curve = LineUtils.NewLineBound(start, end);
            }
        }

        _cornersToReconnect.Clear();
    }
}
