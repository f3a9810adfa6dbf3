using System.Collections.Generic;
using System.Linq;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// A beam is connected when an end of its location line lies in the other beam's box or on
    /// its faces.
    /// </summary>
    public class ConnectedParsedBeamsCollectorByLocationCurveAndBoundingPlanes : IConnectedParsedBeamsCollector
    {
        private const double Tolerance = 0.01;

        public List<BoundingPlanesParsedBeam> Collect(BoundingPlanesParsedBeam beam, IEnumerable<BoundingPlanesParsedBeam> others)
        {
            return others.Where(o => o.E.Id != beam.E.Id &&
                                     (beam.BP.IsPointInside(o.LC.GetEndPoint(0), true, Tolerance) ||
                                      beam.BP.IsPointInside(o.LC.GetEndPoint(1), true, Tolerance)))
                .ToList();
        }
    }
}
