/*
 * Tests whether two lines meet in a T, meaning an end of one lies on the other line but not at
 * either of its ends. Points are compared with PointEqualityComparer. The unjoined check first
 * resolves the other element's host and returns false when there is none or it has no measures. It
 * then requires a T connection that the injected L checker does not also report.
 */
using EltaTo.Geometry;
using EltaTo.Revit.InsertExtensions.Common.EqualityComparers;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Utils;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace EltaTo.Revit.InsertExtensions.Intersections.ConnectionCheckers
{
    public class TConnectionChecker : IConnectionChecker
    {
        private IEqualityComparer<XYZ> _pointEqualityComparer = new PointEqualityComparer();
        private IConnectionChecker _lConnectionChecker;

        public TConnectionChecker(IConnectionChecker lConnectionChecker)
        {
            _lConnectionChecker = lConnectionChecker;
        }

        /// <summary>
        /// Example: mainLine (0,0,0)–(10,0,0) and otherLine (5,0,0)–(5,5,0) are not parallel and
        /// (5,0,0) is an inner point, so the result is true. If otherLine started at (0,0,0)
        /// instead, that point is an end of mainLine and the result is false.
        /// </summary>
        public bool HasConnection(Line mainLine, Line otherLine)
        {
            bool isNotParallel = !mainLine.IsLinesParallel(otherLine);
            bool hasEndInsideMainLine = HasConnection(mainLine, otherLine.GetEndPoint(0)) || HasConnection(mainLine, otherLine.GetEndPoint(1));
            return isNotParallel && hasEndInsideMainLine;
        }

        /// <summary>
        /// A point at either end of mainLine is excluded, so ends that merely touch do not count as
        /// a T.
        /// </summary>
        public bool HasConnection(Line mainLine, XYZ point)
        {
            bool linesCondition = mainLine.IsPointInLine(point);
            bool endCondition = IsPointInEnd(mainLine, point);
            return linesCondition && !endCondition;
        }
        public bool HasConnectionUnjoined(Line mainLine, Line otherLine, Element otherElement)
        {
            var otherElementHost = ElementHost.GetObjectHost(otherElement);
            if (otherElementHost == null || !otherElementHost.HasMeasures)
            {
                return false;
            }
            return HasConnectionUnjoined(mainLine, otherLine, otherElementHost);
        }
        public bool HasConnectionUnjoined(Line mainLine, Line otherLine, ElementHost otherElementHost)
        {
            bool isTConnection = HasConnection(mainLine, otherLine);
            bool isNotLConnection = !_lConnectionChecker.HasConnectionUnjoined(mainLine, otherLine, otherElementHost);
            return isTConnection && isNotLConnection;
        }

        private bool IsPointInEnd(Line mainLine, XYZ point)
        {
            return _pointEqualityComparer.Equals(mainLine.GetEndPoint(0), point) || _pointEqualityComparer.Equals(mainLine.GetEndPoint(1), point);
        }
    }
}
