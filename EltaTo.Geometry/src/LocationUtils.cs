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
        /// Unit vector from the start to the end of the element's location curve.
        /// </summary>
        public static XYZ GetVectorOfElementLocationCurve(this Element element)
        {
            return GetLocationCurveCurve(element).GetVectorOfCurve();
        }

        /// <summary>
        /// The start point of the element's location line; null when the element is not placed by
        /// a curve.
        /// </summary>
        public static XYZ GetLocationCurvesStartPoint(this Element element)
        {
            return GetLocationCurveCurve(element)?.GetEndPoint(0);
        }

        /// <summary>
        /// The unit direction, start to end, of the element's location line; null when the element
        /// is not placed by a straight line.
        /// </summary>
        public static XYZ GetVectorOfElementLocationLine(this Element element)
        {
            return (element?.Location as LocationCurve)?.Curve is Line line ? line.Direction.Normalize() : null;
        }

        /// <summary>
        /// The element is placed by a straight location line.
        /// </summary>
        public static bool IsElementLineBased(this Element element)
        {
            return (element?.Location as LocationCurve)?.Curve is Line;
        }

        /// <summary>
        /// A copy of the element's location line, free to change; null when the element is not
        /// placed by a straight line.
        /// </summary>
        public static Line GetLocationCurveLineAsCopy(this Element element)
        {
            return ((element?.Location as LocationCurve)?.Curve as Line)?.Clone() as Line;
        }

        /// <summary>
        /// The element is placed by a curve (a line or an arc).
        /// </summary>
        public static bool IsElementCurveBased(this Element element)
        {
            return element?.Location is LocationCurve;
        }

        /// <summary>
        /// The element's location line; null when the element is not placed by a straight line.
        /// </summary>
        public static Line GetLocationCurveLine(this Element element)
        {
            return (element?.Location as LocationCurve)?.Curve as Line;
        }

        /// <summary>
        /// Moves the element onto the curve; false when the element is not placed by a curve.
        /// </summary>
        public static bool SetLocationCurveCurve(this Element element, Curve curve)
        {
            if (element?.Location is not LocationCurve location || curve == null)
                return false;
            location.Curve = curve;
            return true;
        }

        /// <summary>
        /// A copy of the element's location curve, free to change without moving the element;
        /// null when the element is not placed by a curve.
        /// </summary>
        public static Curve GetLocationCurveCurveAsCopy(this Element element)
        {
            return GetLocationCurveCurve(element)?.Clone();
        }

        /// <summary>
        /// The element's location as a location curve; null for other locations.
        /// </summary>
        public static LocationCurve GetLocationCurve(this Element element)
        {
            return element?.Location as LocationCurve;
        }
    }
}
