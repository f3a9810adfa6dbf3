using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using EltaTo.GeometryAnalyzer.ValueObjects;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.IntersectingBeamsCollectors
{
    /// <summary>
    /// A beam intersects when a stretch of its location line lies inside the other beam's box;
    /// one that only touches a face, as a connected beam does, does not.
    /// </summary>
    public class IntersectingBeamsCollectorByBoundingPlanesV1 : IIntersectingBeamsCollector
    {
        private const double Tolerance = 0.01;

        public List<BoundingPlanesParsedBeam> Collect(BoundingPlanesParsedBeam beam, IEnumerable<BoundingPlanesParsedBeam> others)
        {
            return others.Where(o => o.E.Id != beam.E.Id && LinesOf(o).Any(l => LengthInside(beam.BP, l) > Tolerance)).ToList();
        }

        /// <summary>
        /// The lines of the other beam that are tested against the box.
        /// </summary>
        protected virtual IEnumerable<Line> LinesOf(BoundingPlanesParsedBeam other)
        {
            return new[] { other.LC };
        }

        /// <summary>
        /// Length of the line that lies more than the tolerance inside every plane of the box.
        /// </summary>
        private static double LengthInside(BoundingPlanes bp, Line line)
        {
            XYZ a = line.GetEndPoint(0);
            XYZ b = line.GetEndPoint(1);
            double t0 = 0, t1 = 1;
            foreach (var plane in new[] { bp.Left, bp.Right, bp.Top, bp.Bottom, bp.Front, bp.Back })
            {
                double fa = plane.Normal.DotProduct(a - plane.Origin) + Tolerance;
                double fb = plane.Normal.DotProduct(b - plane.Origin) + Tolerance;
                if (fa > 0 && fb > 0)
                {
                    return 0;
                }

                if (fa > 0)
                {
                    t0 = System.Math.Max(t0, fa / (fa - fb));
                }
                else if (fb > 0)
                {
                    t1 = System.Math.Min(t1, fa / (fa - fb));
                }
            }

            return t1 > t0 ? (t1 - t0) * a.DistanceTo(b) : 0;
        }
    }
}
