using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    public static class LocationUtils
    {
        /// <summary>
        /// The curve of the element's location line; null when the element is not placed by a
        /// curve.
        /// </summary>
        public static Curve GetLocationCurveCurve(Element element)
        {
            return (element.Location as LocationCurve)?.Curve;
        }

        /// <summary>
        /// The start point of the element's location line; null when the element is not placed by
        /// a curve.
        /// </summary>
        public static XYZ GetLocationCurvesStartPoint(this Element element)
        {
            return GetLocationCurveCurve(element)?.GetEndPoint(0);
        }
    }
}
