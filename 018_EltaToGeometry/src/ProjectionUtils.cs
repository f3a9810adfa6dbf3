using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    public static class ProjectionUtils
    {
        /// <summary>
        /// Projection of the point on the curve; a line counts as unbound (the point may fall
        /// beyond its ends), other curves take the nearest point on them.
        /// </summary>
        public static XYZ GetPointProjected(Curve c, XYZ p)
        {
            if (c is Line line)
            {
                var origin = line.IsBound ? line.GetEndPoint(0) : line.Origin;
                var direction = line.Direction.Normalize();
                return origin + direction * direction.DotProduct(p - origin);
            }

            return c.Project(p)?.XYZPoint;
        }

        public static XYZ ProjectOnPlane(Plane plane, XYZ p)
        {
            return p - plane.Normal * plane.Normal.DotProduct(p - plane.Origin);
        }
    }
}
