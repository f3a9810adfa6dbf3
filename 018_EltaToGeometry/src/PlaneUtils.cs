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
    }
}
