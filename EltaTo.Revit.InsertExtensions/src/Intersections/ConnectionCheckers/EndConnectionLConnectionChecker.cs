/*
 * Wraps an L-connection checker and narrows its answers to connections at one end of the main
 * line, chosen by an index fixed at construction. The two-line and unjoined overloads take the
 * wrapped result, then find the main-line end closer to end 0 of the other line and accept only if
 * that is the allowed end. The point overload instead requires the given point itself to equal the
 * allowed end.
 */
using EltaTo.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;
using EltaTo.Geometry;

namespace EltaTo.Revit.InsertExtensions.Intersections.ConnectionCheckers
{
    public class EndConnectionLConnectionChecker : IConnectionChecker
    {
        private readonly IConnectionChecker _lConnectionChecker;
        /// <summary>
        /// Passed to Line.GetEndPoint, so it must be 0 or 1; the same index applies to every main
        /// line checked.
        /// </summary>
        private readonly int _allowOnlyOndPoint;
        public EndConnectionLConnectionChecker(IConnectionChecker lConnectionChecker, int allowOnlyOndPoint)
        {
            _allowOnlyOndPoint = allowOnlyOndPoint;
            _lConnectionChecker = lConnectionChecker;
        }

        public bool HasConnection(Line mainLine, Line otherLine)
        {
            var hasConnectionOnAnyEndPoint = _lConnectionChecker.HasConnection(mainLine, otherLine);
            return IsPointAllowed(mainLine, otherLine, hasConnectionOnAnyEndPoint);
        }

        public bool HasConnection(Line mainLine, XYZ point)
        {
            return _lConnectionChecker.HasConnection(mainLine, point) && IsAllowedEndPoint(mainLine, point);
        }

        public bool HasConnectionUnjoined(Line mainLine, Line otherLine, Element otherElement)
        {
            var hasConnectionOnAnyEndPoint = _lConnectionChecker.HasConnectionUnjoined(mainLine, otherLine, otherElement);
            return IsPointAllowed(mainLine, otherLine, hasConnectionOnAnyEndPoint);
        }

        public bool HasConnectionUnjoined(Line mainLine, Line otherLine, ElementHost otherElementHost)
        {
            var hasConnectionOnAnyEndPoint = _lConnectionChecker.HasConnectionUnjoined(mainLine, otherLine, otherElementHost);
            return IsPointAllowed(mainLine, otherLine, hasConnectionOnAnyEndPoint);
        }

        private bool IsPointAllowed(Line mainLine, Line otherLine, bool hasConnectionOnAnyEndPoint)
        {
            if (hasConnectionOnAnyEndPoint)
            {
                //defaultly we always check end 0 of otherLine because we need the 
                //end that is on the mainLine
                int mainLineEnd = mainLine.CloserEndToPoint(otherLine.GetEndPoint(0));
                // For example, with allowed end 1 and the other line starting next to main end 0,
                // the result is false even though the wrapped checker found a connection.
                return IsAllowedEndPoint(mainLine, mainLine.GetEndPoint(mainLineEnd));
            }

            // Reached only when the wrapped check failed, so this always returns false.
            return hasConnectionOnAnyEndPoint;
        }

        private bool IsAllowedEndPoint(Line mainLine, XYZ endPoint)
        {
            return endPoint.IsTwoPointsEqual(mainLine.GetEndPoint(_allowOnlyOndPoint));
        }
    }
}
