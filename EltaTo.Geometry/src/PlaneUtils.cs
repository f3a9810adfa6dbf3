using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    public static class PlaneUtils
    {
        public static Plane NewPlane(XYZ normal, XYZ origin)
        {
            return Plane.CreateByNormalAndOrigin(normal, origin);
        }

        /// <summary>
        /// The curve's end points and middle lie on the plane (distance within 1e-6).
        /// </summary>
        public static bool IsCurveOnPlaneEntirely(this Plane p, Curve c)
        {
            return new[] { c.GetEndPoint(0), c.GetEndPoint(1), CurveUtils.GetMiddlePointOfCurve(c) }
                .All(x => System.Math.Abs(p.Normal.DotProduct(x - p.Origin)) <= 1e-6);
        }

        /// <summary>
        /// The line between the curve's end points projected onto the plane; null when they
        /// project onto one point.
        /// </summary>
        public static Curve Project(this Plane p, Curve c)
        {
            return LineUtils.NewLineBound(ProjectionUtils.ProjectOnPlane(p, c.GetEndPoint(0)), ProjectionUtils.ProjectOnPlane(p, c.GetEndPoint(1)));
        }

        /// <summary>
        /// The part of the vector that lies along the plane (the vector less its part along the
        /// normal).
        /// </summary>
        public static XYZ Project(this Plane p, XYZ vector)
        {
            XYZ normal = p.Normal.Normalize();
            return vector - normal * normal.DotProduct(vector);
        }

        /// <summary>
        /// The line projected onto the plane, between its projected end points when bound, else
        /// unbound through the first of them along the projected direction; null when it projects
        /// onto one point.
        /// </summary>
        public static Line Project(this Plane p, Line line, bool bound)
        {
            XYZ start = ProjectionUtils.ProjectOnPlane(p, line.GetEndPoint(0));
            XYZ end = ProjectionUtils.ProjectOnPlane(p, line.GetEndPoint(1));
            if (start.IsAlmostEqualTo(end))
            {
                return null;
            }

            return bound ? Line.CreateBound(start, end) : Line.CreateUnbound(start, (end - start).Normalize());
        }

        /// <summary>
        /// The vector lies along the plane (its part along the normal is under 1e-6 of its
        /// length); a zero or null vector lies along none.
        /// </summary>
        public static bool IsVectorParallelToPlane(this Plane p, XYZ vector)
        {
            if (vector == null || vector.IsZeroLength())
                return false;
            return System.Math.Abs(p.Normal.Normalize().DotProduct(vector.Normalize())) < 1e-6;
        }

        /// <summary>
        /// The side of the plane the point is on: 1 on the side the normal points to, -1 on the
        /// other, 0 on the plane (within 1e-6).
        /// </summary>
        public static int PointSideOfPlane(Plane p, XYZ point)
        {
            double distance = p.Normal.DotProduct(point - p.Origin);
            return distance > 1e-6 ? 1 : distance < -1e-6 ? -1 : 0;
        }

        /// <summary>
        /// The plane through origin spanned by two perpendicular directions.
        /// </summary>
        public static Plane NewPlane(XYZ basisX, XYZ basisY, XYZ origin)
        {
            return Plane.CreateByOriginAndBasis(origin, basisX.Normalize(), basisY.Normalize());
        }

        /// <summary>
        /// The point moved along the plane's normal onto the plane.
        /// </summary>
        public static XYZ PointProjectionOnPlane(this Plane plane, XYZ p)
        {
            return ProjectionUtils.ProjectOnPlane(plane, p);
        }

        /// <summary>
        /// Distance of the point from the plane (not signed).
        /// </summary>
        public static double DistanceToPlane(Plane plane, XYZ point)
        {
            return System.Math.Abs(plane.Normal.Normalize().DotProduct(point - plane.Origin));
        }

        /// <summary>
        /// Both ends of the curve lie on the plane within the tolerance.
        /// </summary>
        public static bool IsCurveOnPlane(Plane plane, Curve curve, double tolerance)
        {
            return DistanceToPlane(plane, curve.GetEndPoint(0)) <= tolerance && DistanceToPlane(plane, curve.GetEndPoint(1)) <= tolerance;
        }

        /// <summary>
        /// Point where the line between the two points meets the plane; null when it misses it
        /// between them.
        /// </summary>
        public static XYZ LinePlaneIntersection(this Plane plane, XYZ start, XYZ end)
        {
            return IntersectionUtils.CurvePlaneIntersection(Line.CreateBound(start, end), plane, false);
        }
    }
}
