using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.GeometryAnalyzer.Analyzers
{
    /// <summary>
    /// The outline (profile) of a framed host in its own plane.
    /// </summary>
    public static class BaseProfileManager
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// Set by the framing tools at start: a temporary change made to read a host's profile is
        /// taken back by rolling it back rather than by regenerating the document.
        /// </summary>
        public static bool OPTIMIZATION_REPLACE_REGENERATE_WITH_ROLLBACK;

        /// <summary>
        /// The openings, doors and windows the host holds, with the rectangular openings cut in
        /// it; with includeShadows those that only cut it too.
        /// </summary>
        public static List<ElementId> GetHostObjectInserts(HostObject host, bool includeShadows)
        {
            return host?.FindInserts(true, includeShadows, false, false)?.ToList() ?? new List<ElementId>();
        }

        /// <summary>
        /// The points of the profile that stand highest.
        /// </summary>
        public static List<XYZ> GetMaxZProfilePoints(CurveArray profile)
        {
            return GetMaxZPoints(profile, Transform.Identity);
        }

        /// <summary>
        /// The points of a floor's profile that stand highest once the floor is turned up into
        /// the position of a wall by the transform.
        /// </summary>
        public static List<XYZ> GetMaxZProfilePointsFloor(CurveArray profile, Transform toWallPosition)
        {
            return GetMaxZPoints(profile, toWallPosition ?? Transform.Identity);
        }

        /// <summary>
        /// The point halfway between the two points farthest apart.
        /// </summary>
        public static XYZ GetMiddlePoint(List<XYZ> points)
        {
            if (points == null || points.Count == 0)
            {
                return null;
            }

            XYZ first = points[0];
            XYZ second = points[0];
            double farthest = -1;
            foreach (XYZ a in points)
            {
                foreach (XYZ b in points)
                {
                    double distance = a.DistanceTo(b);
                    if (distance > farthest)
                    {
                        farthest = distance;
                        first = a;
                        second = b;
                    }
                }
            }

            return (first + second) / 2;
        }

        private static List<XYZ> GetMaxZPoints(CurveArray profile, Transform transform)
        {
            var points = new List<XYZ>();
            foreach (Curve curve in profile?.Cast<Curve>() ?? Enumerable.Empty<Curve>())
            {
                points.Add(curve.GetEndPoint(0));
                points.Add(curve.GetEndPoint(1));
            }

            if (points.Count == 0)
            {
                return points;
            }

            double maxZ = points.Max(x => transform.OfPoint(x).Z);
            var result = new List<XYZ>();
            foreach (XYZ point in points.Where(x => transform.OfPoint(x).Z > maxZ - Tolerance))
            {
                if (!result.Any(x => x.IsAlmostEqualTo(point)))
                {
                    result.Add(point);
                }
            }

            return result;
        }
    }
}
