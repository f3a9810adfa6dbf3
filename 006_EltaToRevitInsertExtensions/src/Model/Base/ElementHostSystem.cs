using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;

namespace EltaTo.Revit.InsertExtensions.Model.Base;

/// <summary>
/// Hosts that run one after another along a line (a run of ducts or pipes), taken as one host:
/// its length runs over all of them, its width and height are those of the first.
/// </summary>
public class ElementHostSystem : ElementHostBase
{
    public ElementHostSystem(IEnumerable<ElementHost> elementHosts)
    {
        ElementHosts = elementHosts.ToList();
        var first = ElementHosts.First();
        XYZ start = first.LengthCurve.GetEndPoint(0);
        XYZ direction = first.LengthCurve.Direction;
        var along = ElementHosts
            .SelectMany(h => new[] { h.LengthCurve.GetEndPoint(0), h.LengthCurve.GetEndPoint(1) })
            .Select(p => direction.DotProduct(p - start))
            .ToList();
        LengthCurve = Line.CreateBound(start + direction * along.Min(), start + direction * along.Max());
        XYZ move = LineUtils.GetCenter(LengthCurve) - LineUtils.GetCenter(first.LengthCurve);
        WidthCurve = first.WidthCurve?.MoveLine(move);
        HeightCurve = first.HeightCurve?.MoveLine(move);
    }

    public IReadOnlyList<ElementHost> ElementHosts { get; }

    public override List<FaceAndTransfom> AllFaces => ElementHosts.SelectMany(h => h.AllFaces).ToList();

    /// <summary>
    /// The host the point lies in; else the one whose location line passes nearest to it.
    /// </summary>
    public ElementHost GetElementHost(XYZ point)
    {
        return ElementHosts.FirstOrDefault(h => h.IsPointInsideHost(point))
            ?? ElementHosts.OrderBy(h => h.LengthCurve.Distance(point)).First();
    }
}
