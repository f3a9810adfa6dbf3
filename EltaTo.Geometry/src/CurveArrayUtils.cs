using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    /// <summary>
    /// Helpers for sets of curves.
    /// </summary>
    public static class CurveArrayUtils
    {
        /// <summary>
        /// Lines lying on one line that touch or overlap are joined into one line spanning them,
        /// until no two can be joined; other curves are kept as they are.
        /// </summary>
        public static List<Curve> ConnectAllConnectedOrIntersectedParallelCurves(List<Curve> curves)
        {
            var result = new List<Curve>(curves ?? new List<Curve>());
            bool joined = true;
            while (joined)
            {
                joined = false;
                for (int i = 0; i < result.Count && !joined; i++)
                {
                    for (int j = i + 1; j < result.Count && !joined; j++)
                    {
                        if (result[i] is Line a && result[j] is Line b && IsOnOneLineAndTouching(a, b))
                        {
                            result[i] = CurveUtils.ConnectToOneLineByMostDistantPoints(new List<Curve> { a, b });
                            result.RemoveAt(j);
                            joined = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The curves of the array as a list.
        /// </summary>
        public static List<Curve> ToList(CurveArray curves)
        {
            var result = new List<Curve>();
            foreach (Curve c in curves)
            {
                result.Add(c);
            }
            return result;
        }

        private static bool IsOnOneLineAndTouching(Line a, Line b)
        {
            Line unbound = LineUtils.NewLineUnbound(a.GetEndPoint(0), a.GetEndPoint(1) - a.GetEndPoint(0));
            if (!unbound.IsOnCurve(b.GetEndPoint(0), 1e-6) || !unbound.IsOnCurve(b.GetEndPoint(1), 1e-6))
            {
                return false;
            }
            return a.GetEndPoints().Any(p => b.IsOnCurve(p, 1e-6)) || b.GetEndPoints().Any(p => a.IsOnCurve(p, 1e-6));
        }
    }
}
