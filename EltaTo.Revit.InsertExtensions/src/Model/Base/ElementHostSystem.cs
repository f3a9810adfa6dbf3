using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;

namespace EltaTo.Revit.InsertExtensions.Model.Base;

/// <summary>
/// Hosts that run one after another along a line (a run of ducts or pipes), taken as one host:
/// its length runs over all of them, its width and height are those of the first.
/// </summary>
public class ElementHostSystem : ElementHost
{
    public ElementHostSystem(IEnumerable<ElementHost> elementHosts)
        : this(elementHosts.ToList())
    {
    }

    /// <summary>
    /// The first host's element and box, measured along the line that runs over all the hosts.
    /// </summary>
    private ElementHostSystem(List<ElementHost> elementHosts)
        : base(elementHosts.First().Element.Instance, GetRunLine(elementHosts), elementHosts.First().Element.Instance.get_BoundingBox(null))
    {
        ElementHosts = elementHosts;
    }

    private static Line GetRunLine(List<ElementHost> elementHosts)
    {
        var first = elementHosts.First();
        XYZ start = first.LengthCurve.GetEndPoint(0);
        XYZ direction = first.LengthCurve.Direction;
        var along = elementHosts
            .SelectMany(h => new[] { h.LengthCurve.GetEndPoint(0), h.LengthCurve.GetEndPoint(1) })
            .Select(p => direction.DotProduct(p - start))
            .ToList();
        return Line.CreateBound(start + direction * along.Min(), start + direction * along.Max());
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
