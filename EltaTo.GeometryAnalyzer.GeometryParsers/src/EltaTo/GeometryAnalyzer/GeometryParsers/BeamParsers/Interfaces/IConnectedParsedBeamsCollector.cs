using System.Collections.Generic;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// Finds, among other parsed beams, those that end at a beam (a stud standing on a plate, a
    /// rafter resting on a ridge).
    /// </summary>
    public interface IConnectedParsedBeamsCollector
    {
        List<BoundingPlanesParsedBeam> Collect(BoundingPlanesParsedBeam beam, IEnumerable<BoundingPlanesParsedBeam> others);
    }
}
