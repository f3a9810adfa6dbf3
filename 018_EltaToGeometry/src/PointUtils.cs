using System;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    public static class PointUtils
    {
        /// <summary>
        /// Each coordinate equal within the tolerance. Two missing points are equal, one missing
        /// point is not.
        /// </summary>
        public static bool IsTwoPointsEqualByDoubleComparison(this XYZ a, XYZ b, double tolerance = 1e-6)
        {
            if (a == null || b == null)
                return a == null && b == null;

            return Math.Abs(a.X - b.X) <= tolerance
                && Math.Abs(a.Y - b.Y) <= tolerance
                && Math.Abs(a.Z - b.Z) <= tolerance;
        }

        /// <summary>
        /// The point halfway between a and b.
        /// </summary>
        public static XYZ GetMiddlePoint(XYZ a, XYZ b)
        {
            return (a + b) / 2;
        }
    }
}
