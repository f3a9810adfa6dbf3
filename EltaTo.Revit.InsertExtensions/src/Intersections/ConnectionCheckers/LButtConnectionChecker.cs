/*
 * Decides whether a point marks an L-shaped butt connection, using the host element given at
 * construction and an injected end-connection checker as a veto. The joined check needs the point
 * on an end of the other line and outside the host. The unjoined check shifts the other element's
 * width curve to the point and looks for an end of the other line on it.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Common.ExtensionMethods;
using EltaTo.Geometry;

namespace EltaTo.Revit.InsertExtensions.Intersections.ConnectionCheckers
{
    public class LButtConnectionChecker : IButtConnectionChecker
    {
        private readonly IButtConnectionChecker _endConnectionChecker;
        private readonly ElementHost _elementHost;
        public LButtConnectionChecker(IButtConnectionChecker endConnectionChecker, ElementHost elementHost)
        {
            _endConnectionChecker = endConnectionChecker;
            _elementHost = elementHost;
        }
        public bool HasConnection(Line mainLine, Line otherLine, XYZ endPoint)
        {
            var isPointOnOtherLine = otherLine.IsPointOnAnyEnd(endPoint);

            var isPointOnHostElement = _elementHost.IsPointInsideHost(endPoint);

            //player walls intersect wall walls and this fix this
            bool hasPlayerWallWallIntersection = _endConnectionChecker.HasConnection(mainLine, otherLine, endPoint);
            return isPointOnOtherLine && !isPointOnHostElement && !hasPlayerWallWallIntersection;
        }

        public bool HasConnectionForUnjoined(Line mainLine, Line otherLine, XYZ endPoint, ElementHost otherElementHost)
        {
            // Offset from the length curve's centre to the end point; the width curve is
            // translated by it before the 1e-05 distance test.
            var vector = endPoint - otherElementHost.LengthCurve.GetCenter();
            var newOtherElementHeightCurve = otherElementHost.WidthCurve.MoveLine(vector);
            return !_endConnectionChecker.HasConnectionForUnjoined(mainLine, otherLine, endPoint, otherElementHost) 
                && (newOtherElementHeightCurve.Distance(otherLine.GetEndPoint(0)) < 1e-05
                || newOtherElementHeightCurve.Distance(otherLine.GetEndPoint(1)) < 1e-05);
        }
    }
}
