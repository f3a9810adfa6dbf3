/*
 * Implements the connection-checker contract with every overload returning false, so it can fill
 * any slot that needs a checker while never reporting a connection.
 */
using EltaTo.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Intersections.ConnectionCheckers
{
    public class EmptyConnectionChecker : IConnectionChecker
    {
        public bool HasConnection(Line mainLine, Line otherLine)
        {
            return false;
        }

        public bool HasConnection(Line mainLine, XYZ point)
        {
            return false;
        }

        public bool HasConnectionUnjoined(Line mainLine, Line otherLine, ElementHost otherElementHost)
        {
            return false;
        }

        /// <summary>
        /// Reads none of its arguments, so null inputs still just give false.
        /// </summary>
        public bool HasConnectionUnjoined(Line mainLine, Line otherLine, Element otherElement)
        {
            return false;
        }
    }
}
