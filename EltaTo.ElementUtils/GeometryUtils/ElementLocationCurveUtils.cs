using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils.GeometryUtils
{
    /// <summary>
    /// The location line of an element as it stands now.
    /// </summary>
    public static class ElementLocationCurveUtils
    {
        /// <summary>
        /// A copy of the element's location curve read anew, so that later edits of the element
        /// leave it as it was; null when the element is not placed by a curve.
        /// </summary>
        public static Curve GetLocationCurveCurveRecalculated(this Element element)
        {
            return (element?.Location as LocationCurve)?.Curve?.Clone();
        }
    }
}
