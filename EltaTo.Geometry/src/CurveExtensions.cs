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

        /// <summary>
        /// An end of the curve meets an end of the other within 1e-5 feet.
        /// </summary>
        public static bool IsCurvesConnectedWithEndPoints(this Curve c, Curve other)
        {
            return CurveConnectionUtils.GetCurvesConnectionData(c, other, 1e-5).IsConnected;
        }
    }
}
