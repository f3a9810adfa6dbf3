using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// The six planes that bound a beam: Left at its start, Right at its end, and the four long
    /// sides. Every normal points out of the beam.
    /// </summary>
    public class BoundingPlanes
    {
        public Plane Left { get; set; }
        public Plane Right { get; set; }
        public Plane Top { get; set; }
        public Plane Bottom { get; set; }
        public Plane Front { get; set; }
        public Plane Back { get; set; }

        /// <summary>
        /// A point is inside when it lies behind every plane that is set. With includeBoundary a
        /// point up to tolerance outside a plane still counts; without it the point must lie more
        /// than tolerance inside. A null point is never inside.
        /// </summary>
        public bool IsPointInside(XYZ point, bool includeBoundary, double tolerance)
        {
            if (point == null)
                return false;

            foreach (var plane in new List<Plane>() { Left, Right, Top, Bottom, Front, Back })
            {
                if (plane == null)
                    continue;

                double distance = plane.Normal.DotProduct(point - plane.Origin);

                if (includeBoundary ? distance > tolerance : distance >= -tolerance)
                    return false;
            }

            return true;
        }
    }
}
