/*
 * Normalizes both vectors, then compares the first with the other and with its reverse, so
 * opposite directions also count as parallel within the tolerance.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Common.ExtensionMethods
{
    public static class XYZExtensions
    {
        public static bool IsParallel(this XYZ source, XYZ other, double tolerance = 1e-4)
        {
            var src = source.Normalize();
            var oth = other.Normalize();
            return src.IsAlmostEqualTo(oth, tolerance) || src.IsAlmostEqualTo(-oth, tolerance);
        }
    }
}
