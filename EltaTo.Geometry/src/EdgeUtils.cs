using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    public static class EdgeUtils
    {
        /// <summary>
        /// The two edges run between the same points (either direction, tolerance 1e-6).
        /// </summary>
        public static bool IsEqual(Edge a, Edge b)
        {
            if (a == null || b == null)
                return false;

            return a.AsCurve().AreEqualInAnyDirection(b.AsCurve(), 1e-6);
        }

        public static List<Curve> GetEdgesAsCurves(List<Edge> edges)
        {
            return edges?.Select(e => e.AsCurve()).ToList() ?? new List<Curve>();
        }
    }
}
