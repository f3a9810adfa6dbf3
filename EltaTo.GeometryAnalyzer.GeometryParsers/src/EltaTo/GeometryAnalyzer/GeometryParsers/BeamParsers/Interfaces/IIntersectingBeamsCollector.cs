using System.Collections.Generic;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// Finds, among other parsed beams, those that pass through a beam.
    /// </summary>
    public interface IIntersectingBeamsCollector
    {
        List<BoundingPlanesParsedBeam> Collect(BoundingPlanesParsedBeam beam, IEnumerable<BoundingPlanesParsedBeam> others);
    }
}
