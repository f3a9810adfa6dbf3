/*
 * Decorates another butt-connection checker so that a connection counts only when the other line
 * runs parallel to a direction fixed at construction. The joined and unjoined checks both test
 * parallelism first, so the wrapped checker is consulted only for parallel lines.
 */
using EltaTo.Revit.InsertExtensions.Common.ExtensionMethods;
using EltaTo.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Intersections.ConnectionCheckers
{
    public class ColumnTButtConnectionChecker : IButtConnectionChecker
    {
        private readonly IButtConnectionChecker _tButtConnectionChecker;
        /// <summary>
        /// Compared only with otherLine.Direction in both checks; the main line's direction is
        /// never tested against it.
        /// </summary>
        private readonly XYZ _direction;
        public ColumnTButtConnectionChecker(XYZ direction, IButtConnectionChecker tButtConnectionChecker)
        {
            _direction = direction;
            _tButtConnectionChecker = tButtConnectionChecker;
        }
        public bool HasConnection(Line mainLine, Line otherLine, XYZ endPoint)
        {
            return _direction.IsParallel(otherLine.Direction) && _tButtConnectionChecker.HasConnection(mainLine, otherLine, endPoint);
        }

        public bool HasConnectionForUnjoined(Line mainLine, Line otherLine, XYZ endPoint, ElementHost elementHost)
        {
            return _direction.IsParallel(otherLine.Direction) && 
                _tButtConnectionChecker.HasConnectionForUnjoined(mainLine, otherLine, endPoint, elementHost);
        }
    }
}
