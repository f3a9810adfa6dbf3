using System;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry.Extensions
{
    /// <summary>
    /// Where a point falls on a curve, and distances measured in plan or from a plane.
    /// </summary>
    public static class PointOnCurveExtensions
    {
        /// <summary>
        /// The point of the curve closest to p (an end point when p lies beyond the curve); null
        /// when it cannot be projected.
        /// </summary>
        public static XYZ GetOnCurve(this XYZ p, Curve curve)
        {
            return curve?.Project(p)?.XYZPoint;
        }

        /// <summary>
        /// The foot of the perpendicular from p to the curve; null when it falls outside the
        /// curve's ends.
        /// </summary>
        public static XYZ GetOnCurvePerpendicular(this XYZ p, Curve curve)
        {
            var result = curve?.Project(p);
            if (result == null)
            {
                return null;
            }
            for (int end = 0; end < 2; end++)
            {
                if (result.XYZPoint.IsAlmostEqualTo(curve.GetEndPoint(end)) && !p.IsAlmostEqualTo(result.XYZPoint))
                {
                    XYZ tangent = curve.ComputeDerivatives(curve.GetEndParameter(end), false).BasisX.Normalize();
                    if (Math.Abs((p - result.XYZPoint).Normalize().DotProduct(tangent)) > 1e-6)
                    {
                        return null;
                    }
                }
            }
            return result.XYZPoint;
        }

        /// <summary>
        /// The distance of the point from the plane (never negative).
        /// </summary>
        public static double DistanceTo(this XYZ p, Plane plane)
        {
            return Math.Abs((p - plane.Origin).DotProduct(plane.Normal.Normalize()));
        }
    }
}
