/*
 * Decorates a butt-connection checker so a connection is accepted only when the tested end point
 * equals the main line's end at a fixed index. The joined and unjoined checks both run the wrapped
 * checker first and then compare points with IsTwoPointsEqual.
 */
using EltaTo.Geometry;
using EltaTo.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Intersections.ConnectionCheckers
{
    public class EndConnectionStartEndChecker : IButtConnectionChecker
    {
        private readonly IButtConnectionChecker _buttConnectionChecker;
        /// <summary>
        /// End index for GetEndPoint, so 0 or 1; the same index is applied to every main line
        /// checked.
        /// </summary>
        private readonly int _allowOnlyOndPoint;
        public EndConnectionStartEndChecker(IButtConnectionChecker buttConnectionChecker, int allowOnlyOndPoint)
        {
            _allowOnlyOndPoint = allowOnlyOndPoint;
            _buttConnectionChecker = buttConnectionChecker;
        }

        public bool HasConnection(Line mainLine, Line otherLine, XYZ endPoint)
        {
            return _buttConnectionChecker.HasConnection(mainLine, otherLine, endPoint) && IsAllowedEndPoint(mainLine, endPoint);
        }

        public bool HasConnectionForUnjoined(Line mainLine, Line otherLine, XYZ endPoint, ElementHost elementHost)
        {
            return _buttConnectionChecker.HasConnectionForUnjoined(mainLine, otherLine, endPoint, elementHost) && IsAllowedEndPoint(mainLine, endPoint);
        }

        private bool IsAllowedEndPoint(Line mainLine, XYZ endPoint)
        {
            return endPoint.IsTwoPointsEqual(mainLine.GetEndPoint(_allowOnlyOndPoint));
        }
    }
}
