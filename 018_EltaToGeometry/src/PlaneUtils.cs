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
    }
}
