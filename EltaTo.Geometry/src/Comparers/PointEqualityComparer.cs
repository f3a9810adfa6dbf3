using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry.Comparers
{
    /// <summary>
    /// Points are equal when every coordinate differs by less than the tolerance. The hash rounds
    /// to a grid twice the tolerance, so points that straddle a grid line may still hash apart.
    /// </summary>
    public class PointEqualityComparer : IEqualityComparer<XYZ>
    {
        private readonly double _tolerance;

        public PointEqualityComparer() : this(1e-6)
        {
        }

        public PointEqualityComparer(double tolerance)
        {
            _tolerance = tolerance;
        }

        public bool Equals(XYZ x, XYZ y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            return Math.Abs(x.X - y.X) < _tolerance &&
                   Math.Abs(x.Y - y.Y) < _tolerance &&
                   Math.Abs(x.Z - y.Z) < _tolerance;
        }

        public int GetHashCode(XYZ obj)
        {
            if (obj == null)
                return 0;

            var grid = _tolerance * 2;
            unchecked
            {
                int hash = Math.Round(obj.X / grid).GetHashCode();
                hash = hash * 397 ^ Math.Round(obj.Y / grid).GetHashCode();
                hash = hash * 397 ^ Math.Round(obj.Z / grid).GetHashCode();
                return hash;
            }
        }
    }
}
