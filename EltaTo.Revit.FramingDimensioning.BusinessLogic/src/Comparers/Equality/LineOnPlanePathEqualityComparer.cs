/*
 * Compares Revit lines by the path they take once flattened onto one plane. Both lines are
 * projected onto the plane, and their projected directions must be non-zero and parallel. The
 * second origin must then lie on the first line extended without end. GetHashCode returns the same
 * value for every line, so hashing collections pass every pair on to Equals.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Geometry.Extensions;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    /// <summary>
    /// Two lines are equal when, seen on the plane, they run along the same path: parallel and
    /// with the origin of one on the unbound other.
    /// </summary>
    public class LineOnPlanePathEqualityComparer : IEqualityComparer<Line>
    {
        private readonly Plane _plane;

        public LineOnPlanePathEqualityComparer(Plane plane)
        {
            _plane = plane;
        }

        public bool Equals(Line x, Line y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            var xOrigin = ProjectOnPlane(x.Origin);
            var yOrigin = ProjectOnPlane(y.Origin);
            // The direction is projected through the second point, origin plus direction; a line
            // perpendicular to the plane shrinks to zero length and equals no other line.
            var xDirection = ProjectOnPlane(x.Origin + x.Direction) - xOrigin;
            var yDirection = ProjectOnPlane(y.Origin + y.Direction) - yOrigin;
            if (xDirection.IsZeroLength() || yDirection.IsZeroLength() || !xDirection.IsParallel(yDirection))
                return false;

            var onPath = ProjectionUtils.GetPointProjected(Line.CreateUnbound(xOrigin, xDirection), yOrigin);
            // Example on the XY plane: x along the X axis through (0,0,0) and y parallel to it
            // through (5,0,1) are equal, since (5,0,0) lies on x's endless line. A parallel y
            // through (5,1,0) is not equal: it lies 1 away, and the tolerance is 1e-6.
            return onPath.IsAlmostEqualTo(yOrigin, 1e-6);
        }

        public int GetHashCode(Line obj)
        {
            return 0;
        }

        private XYZ ProjectOnPlane(XYZ point)
        {
            var distance = (point - _plane.Origin).DotProduct(_plane.Normal);
            return point - _plane.Normal * distance;
        }
    }
}
