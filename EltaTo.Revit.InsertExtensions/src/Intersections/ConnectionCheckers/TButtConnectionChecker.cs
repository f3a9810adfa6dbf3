/*
 * Decides whether the end point of mainLine forms a T-shaped butt connection with otherLine by
 * combining three injected checkers. The point must lie strictly inside otherLine and must not
 * count as an end or L-butt connection. The unjoined variant also requires the lines themselves to
 * form a T, and it does not consult the end checker.
 */
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Utils;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Intersections.ConnectionCheckers
{
    public class TButtConnectionChecker: IButtConnectionChecker
    {
        private IConnectionChecker _tConnectionChecker;
        private IButtConnectionChecker _lButtConnectionChecker;
        private IButtConnectionChecker _endConnectionChecker;

        public TButtConnectionChecker(IConnectionChecker tConnectionChecker, IButtConnectionChecker lButtConnectionChecker, IButtConnectionChecker endConnectionChecker)
        {
            _tConnectionChecker = tConnectionChecker;
            _lButtConnectionChecker = lButtConnectionChecker;
            _endConnectionChecker = endConnectionChecker;
        }

        /// <summary>
        /// Example: mainLine ends at (5,0,0) on otherLine (0,0,0)–(10,0,0). The point is inside and
        /// not at an end, so the result is true unless the end or L-butt checker also reports a
        /// connection.
        /// </summary>
        public bool HasConnection(Line mainLine, Line otherLine, XYZ endPoint)
        {
            bool hasEndInsideOtherLine = _tConnectionChecker.HasConnection(otherLine, endPoint);
            bool isNotEndConnection = !_endConnectionChecker.HasConnection(mainLine, otherLine, endPoint);
            bool isNotLButtConnection = !_lButtConnectionChecker.HasConnection(mainLine, otherLine, endPoint);
            return hasEndInsideOtherLine && isNotEndConnection && isNotLButtConnection;
        }

        public bool HasConnectionForUnjoined(Line mainLine, Line otherLine, XYZ endPoint, ElementHost elementHost)
        {
            // otherLine is passed as the main line here, so this asks whether an end of mainLine
            // lies strictly inside otherLine and the two lines are not parallel.
            bool isTConnection = _tConnectionChecker.HasConnection(otherLine, mainLine);
            bool hasEndInsideOtherLine = _tConnectionChecker.HasConnection(otherLine, endPoint);
            bool isNotLButtConnection = !_lButtConnectionChecker.HasConnectionForUnjoined(mainLine, otherLine, endPoint, elementHost);
            return isTConnection && hasEndInsideOtherLine && isNotLButtConnection;
        }

    }
}
