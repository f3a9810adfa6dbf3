/*
 * Treats two Revit lines as equal when their endpoints match in either order. Point matching is
 * delegated to an XYZ comparer, which defaults to a PointEqualityComparer built with the same
 * precision (four unless another is given).
 */
using EltaTo.Geometry;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace EltaTo.Revit.InsertExtensions.Common.EqualityComparers
{
    public class IgnoreDirectionLineEqualityComparer : IEqualityComparer<Line>
    {
        private readonly int _precision;
        private readonly double _tolerance;
        private IEqualityComparer<XYZ> _pointEqualityComparer;

        public IgnoreDirectionLineEqualityComparer() : this(4) { }
        public IgnoreDirectionLineEqualityComparer(int precision)
            : this(precision, new PointEqualityComparer(precision)) { }
        public IgnoreDirectionLineEqualityComparer(int precision, IEqualityComparer<XYZ> pointEqualityComparer)
        {
            _precision = precision;
            _tolerance = Math.Pow(10, -_precision);
            _pointEqualityComparer = pointEqualityComparer;
        }
        public bool Equals(Line line1, Line line2)
        {
            var line1P1 = line1.GetEndPoint(0);
            var line1P2 = line1.GetEndPoint(1);
            var line2P1 = line2.GetEndPoint(0);
            var line2P2 = line2.GetEndPoint(1);
            // Checks the same-order endpoint pairs first, then the reversed pairs, so a line from
            // A to B equals one from B to A.
            return (_pointEqualityComparer.Equals(line1P1, line2P1) && _pointEqualityComparer.Equals(line1P2, line2P2))
                || (_pointEqualityComparer.Equals(line1P1, line2P2) && _pointEqualityComparer.Equals(line1P2, line2P1));
        }
        public int GetHashCode(Line line)
        {
            // ORs the two endpoint hashes, which gives the same value whichever end comes first
            // and so stays consistent with the direction-free Equals. This relies on the point
            // comparer giving matched points the same hash.
            return _pointEqualityComparer.GetHashCode(line.GetEndPoint(0))
                | _pointEqualityComparer.GetHashCode(line.GetEndPoint(1));
        }
    }
}
