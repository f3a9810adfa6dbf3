/*
 * Reports a butt connection when the two lines run the same or opposite way and the end point lies
 * on the other line; the unjoined variant repeats this test and ignores the host.
 */
using EltaTo.Geometry;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using System;

namespace EltaTo.Revit.InsertExtensions.Intersections.ConnectionCheckers
{
    public class EndConnectionChecker : IButtConnectionChecker
    {
        public bool HasConnection(Line mainLine, Line otherLine, XYZ endPoint)
        {
            // Angle/π is 0 or 1 only for same or opposite directions; a right angle gives 0.5,
            // which fails the rounding test and returns false.
            double angle = mainLine.Direction.AngleTo(otherLine.Direction) / Math.PI;
            if (!DoubleUtilities.IsDoublesEqual(angle, Math.Round(angle, 0)))
            {
                return false;
            }

            return otherLine.IsPointInLine(endPoint);
        }

        public bool HasConnectionForUnjoined(Line mainLine, Line otherLine, XYZ endPoint, ElementHost elementHost)
        {
            return this.HasConnection(mainLine, otherLine, endPoint);
        }
    }
}
