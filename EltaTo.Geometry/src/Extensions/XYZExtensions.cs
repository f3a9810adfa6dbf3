using Autodesk.Revit.DB;

namespace EltaTo.Geometry.Extensions
{
    public static class XYZExtensions
    {
        /// <summary>
        /// The vectors lie along one line, pointing the same way or opposite ways; a zero vector is
        /// parallel to none.
        /// </summary>
        public static bool IsParallel(this XYZ vector, XYZ other)
        {
            if (vector.IsZeroLength() || other.IsZeroLength())
                return false;

            return vector.Normalize().CrossProduct(other.Normalize()).IsZeroLength();
        }
    }
}
