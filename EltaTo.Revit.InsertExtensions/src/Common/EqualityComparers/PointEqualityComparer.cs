/*
 * Treats two Revit points as equal when their X, Y and Z values each match under a double comparer
 * built with the same decimal count. Reference and null checks run first, and then the coordinates
 * are compared in order.
 */
using EltaTo.Geometry;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace EltaTo.Revit.InsertExtensions.Common.EqualityComparers
{
    /// <summary>
    /// Compares points coordinate by coordinate through the double comparer,
    /// using the decimals argument.
    /// </summary>
    public class PointEqualityComparer : IEqualityComparer<XYZ>
    {
        private IEqualityComparer<double> _doubleEqualityComparer;
        private double _tolerance;

        /// <summary>
        /// Defaults to four decimal places.
        /// </summary>
        public PointEqualityComparer() : this(4) { }
        public PointEqualityComparer(int decimals)
        {
            this.Decimals = decimals;
            _tolerance = Math.Pow(10, -decimals);
            _doubleEqualityComparer = new DoubleEqualityComparer(this.Decimals);
        }

        public int Decimals { get; private set; }
        public bool Equals(XYZ x, XYZ y)
        {
            if (ReferenceEquals(x, y)) return true;
            // Exactly one null gives false, since two nulls already matched the reference check.
            if (x is null || y is null) return false;
            // All three coordinates must match, and the first mismatch ends the check.
            return _doubleEqualityComparer.Equals(x.X, y.X)
                && _doubleEqualityComparer.Equals(x.Y, y.Y)
                && _doubleEqualityComparer.Equals(x.Z, y.Z);
        }
        public int GetHashCode(XYZ obj)
        {
            // Hashes round each coordinate to Decimals places.
            return _doubleEqualityComparer.GetHashCode(obj.X)
                ^ _doubleEqualityComparer.GetHashCode(obj.Y)
                ^ _doubleEqualityComparer.GetHashCode(obj.Z);
        }
    }
}
