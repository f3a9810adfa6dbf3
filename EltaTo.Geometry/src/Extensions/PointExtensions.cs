using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry.Extensions
{
    public static class PointExtensions
    {
        /// <summary>
        /// Start and end point of every edge.
        /// </summary>
        public static List<XYZ> GetPoints(this IEnumerable<Edge> edges)
        {
            return edges.SelectMany(e => new[] { e.AsCurve().GetEndPoint(0), e.AsCurve().GetEndPoint(1) }).ToList();
        }

        /// <summary>
        /// Start and end point of every curve.
        /// </summary>
        public static List<XYZ> EndPoints(this IEnumerable<Curve> curves)
        {
            return curves.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
        }

        /// <summary>
        /// The points with repeats (equal within 1e-6) left out, first occurrence kept.
        /// </summary>
        public static List<XYZ> GetDistinctPoints(this IEnumerable<XYZ> points)
        {
            var distinct = new List<XYZ>();

            foreach (var p in points)
            {
                if (!distinct.Any(d => d.IsTwoPointsEqualByDoubleComparison(p, 1e-6)))
                    distinct.Add(p);
            }

            return distinct;
        }

        /// <summary>
        /// The point lying farthest along direction; the first such for a tie.
        /// </summary>
        public static XYZ FindPoint(this List<XYZ> points, XYZ direction)
        {
            XYZ found = null;

            foreach (var p in points)
            {
                if (found == null || p.DotProduct(direction) > found.DotProduct(direction) + 1e-9)
                    found = p;
            }

            return found;
        }

        /// <summary>
        /// The points ordered along direction, lowest first.
        /// </summary>
        public static List<XYZ> SortPointsInDirection(this List<XYZ> points, XYZ direction)
        {
            return points.OrderBy(p => p.DotProduct(direction)).ToList();
        }

        /// <summary>
        /// The two points farthest apart, in list order.
        /// </summary>
        public static List<XYZ> GetMostDistantTwoPoints(this List<XYZ> points)
        {
            List<XYZ> result = null;
            double max = -1;

            for (int i = 0; i < points.Count; i++)
            {
                for (int j = i + 1; j < points.Count; j++)
                {
                    double d = points[i].DistanceTo(points[j]);
                    if (d > max)
                    {
                        max = d;
                        result = new List<XYZ>() { points[i], points[j] };
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Each coordinate equal within the tolerance.
        /// </summary>
        public static bool ArePointsEqual(this XYZ a, XYZ b, double tolerance)
        {
            return a.IsTwoPointsEqualByDoubleComparison(b, tolerance);
        }

        /// <summary>
        /// The points are almost equal; false when the other point is missing.
        /// </summary>
        public static bool AreEqual(this XYZ a, XYZ b)
        {
            return b != null && a.IsAlmostEqualTo(b);
        }
    }
}
