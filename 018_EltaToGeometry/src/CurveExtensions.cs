using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    public static class CurveExtensions
    {
        /// <summary>
        /// The point halfway along the curve (see CurveUtils.GetMiddlePointOfCurve).
        /// </summary>
        public static XYZ GetMiddlePointOfCurve(this Curve c)
        {
            return CurveUtils.GetMiddlePointOfCurve(c);
        }
    }
}
