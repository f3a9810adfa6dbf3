/*
 * Adds line helpers: the center point taken from LineUtils, and a test of whether a point sits at
 * either end of the line.
 */
using EltaTo.Geometry;
using EltaTo.Revit.InsertExtensions.Common.EqualityComparers;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace EltaTo.Revit.InsertExtensions.Common.ExtensionMethods
{
    public static class LineExtensions
    {
        private static IEqualityComparer<double> _doubleEqualityComparer;

        static LineExtensions()
        {
            _doubleEqualityComparer = new DoubleEqualityComparer();
        }

        public static XYZ GetCenter(this Line line) => LineUtils.GetCenter(line);
        public static bool IsPointOnAnyEnd(this Line line, XYZ point)
        {
            // A point counts as on an end when its distance rounds to zero at four decimals. For
            // example, 0.00004 passes, but 0.00006 rounds to 0.0001 and fails.
            return _doubleEqualityComparer.Equals(line.GetEndPoint(0).DistanceTo(point), 0d)
                || _doubleEqualityComparer.Equals(line.GetEndPoint(1).DistanceTo(point), 0d);
        }
     }
}
