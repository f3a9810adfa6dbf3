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
        /// The outline of a wall in its own plane: its line raised to its base (its level and
        /// base offset), and the same line at its top, joined at its ends. Null for a host that
        /// is not a wall placed by a line with a height.
        /// </summary>
        public static CurveArray CalculateProfile(HostObject host)
        {
            if (!(host is Wall wall) || !((wall.Location as LocationCurve)?.Curve is Line line))
            {
                return null;
            }

            double height = wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM)?.AsDouble() ?? 0;
            if (height <= Tolerance)
            {
                return null;
            }

            double baseZ = ((wall.Document?.GetElement(wall.LevelId) as Level)?.Elevation ?? 0)
                + (wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET)?.AsDouble() ?? 0);
            XYZ start = new XYZ(line.GetEndPoint(0).X, line.GetEndPoint(0).Y, baseZ);
            XYZ end = new XYZ(line.GetEndPoint(1).X, line.GetEndPoint(1).Y, baseZ);
            XYZ up = XYZ.BasisZ * height;
            var profile = new CurveArray();
            profile.Append(Line.CreateBound(start, end));
            profile.Append(Line.CreateBound(end, end + up));
            profile.Append(Line.CreateBound(end + up, start + up));
            profile.Append(Line.CreateBound(start + up, start));
            return profile;
        }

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
