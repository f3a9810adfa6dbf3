using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry.Extensions
{
    public static class EdgeExtensions
    {
        public static bool AreEqual(this Edge e, Edge other)
        {
            return EdgeUtils.IsEqual(e, other);
        }

        /// <summary>
        /// The edges close a loop: every end point is shared by an even number of edge ends.
        /// </summary>
        public static bool CheckIfLoopIsClosed(this List<Edge> edges)
        {
            var points = edges.GetPoints();

            return points.All(p => points.Count(o => o.IsTwoPointsEqualByDoubleComparison(p, 1e-6)) % 2 == 0);
        }
    }
}
