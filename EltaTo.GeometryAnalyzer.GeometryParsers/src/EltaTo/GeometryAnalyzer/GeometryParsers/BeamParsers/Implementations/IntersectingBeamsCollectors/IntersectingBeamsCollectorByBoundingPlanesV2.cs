using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.IntersectingBeamsCollectors
{
    /// <summary>
    /// As V1, but the other beam's four long edges are tested beside its location line, so a
    /// beam whose section overlaps the box while its axis passes beside it intersects too.
    /// </summary>
    public class IntersectingBeamsCollectorByBoundingPlanesV2 : IntersectingBeamsCollectorByBoundingPlanesV1
    {
        protected override IEnumerable<Line> LinesOf(BoundingPlanesParsedBeam other)
        {
            return base.LinesOf(other).Concat(other.LongEdges);
        }
    }
}
