/*
 * Narrows a T-butt check to one end of mainLine. A connection counts only when the inner checker
 * accepts it and the given point equals mainLine's end point at the configured index (0 for start,
 * 1 for end). Both the joined and unjoined checks apply the same end filter.
 */
using EltaTo.Geometry;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Utils;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Intersections.ConnectionCheckers
{
    public class TButtStartEndChecker : IButtConnectionChecker
    {

        private readonly IButtConnectionChecker _tButtConnectionChecker;
        /// <summary>
        /// Index passed to Line.GetEndPoint, so only 0 or 1 select a real end.
        /// </summary>
        private readonly int _allowOnlyOndPoint;

        public TButtStartEndChecker(IButtConnectionChecker tButtConnectionChecker, int allowOnlyOndPoint)
        {
            _allowOnlyOndPoint = allowOnlyOndPoint;
            _tButtConnectionChecker = tButtConnectionChecker;
        }

        public bool HasConnection(Line mainLine, Line otherLine, XYZ endPoint)
        {
            bool isTButtConnection = _tButtConnectionChecker.HasConnection(mainLine, otherLine, endPoint);
            bool isAllowedEndPoint = IsAllowedEndPoint(mainLine, endPoint);
            return isTButtConnection && isAllowedEndPoint;
        }
        public bool HasConnectionForUnjoined(Line mainLine, Line otherLine, XYZ endPoint, ElementHost elementHost)
        {
            bool isTButtConnection = _tButtConnectionChecker.HasConnectionForUnjoined(mainLine, otherLine, endPoint, elementHost);
            bool isAllowedEndPoint = IsAllowedEndPoint(mainLine, endPoint);
            return isTButtConnection && isAllowedEndPoint;
        }
        /// <summary>
        /// Example: with index 1 and mainLine (0,0,0)–(10,0,0), only the point (10,0,0) passes. A
        /// connection reported at (0,0,0) is rejected.
        /// </summary>
        private bool IsAllowedEndPoint(Line mainLine, XYZ endPoint)
        {
            return endPoint.IsTwoPointsEqual(mainLine.GetEndPoint(_allowOnlyOndPoint));
        }
    }
}
