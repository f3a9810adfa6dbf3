using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    /// <summary>
    /// The location curve of an element asked of the element itself.
    /// </summary>
    public static class ElementLocationExtensions
    {
        /// <summary>
        /// The curve of the element's location line; null when the element is not placed by a
        /// curve (see LocationUtils.GetLocationCurveCurve).
        /// </summary>
        public static Curve GetLocationCurveCurve(this Element element)
        {
            return LocationUtils.GetLocationCurveCurve(element);
        }

        /// <summary>
        /// The point of the element's location; null when the element is not placed by a point.
        /// </summary>
        public static XYZ GetLocationPointPoint(this Element element)
        {
            return (element?.Location as LocationPoint)?.Point;
        }
    }
}
