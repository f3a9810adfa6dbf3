using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    /// <summary>
    /// Two vectors are equal when they are parallel: their unit vectors are equal, or one is the
    /// reverse of the other, as the point comparer given compares them.
    /// </summary>
    public class ParallelVectorEqualityComparer : IEqualityComparer<XYZ>
    {
        private readonly IEqualityComparer<XYZ> _pointEqualityComparer;

        public ParallelVectorEqualityComparer(IEqualityComparer<XYZ> pointEqualityComparer)
        {
            _pointEqualityComparer = pointEqualityComparer;
        }

        public bool Equals(XYZ x, XYZ y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            var xUnit = x.Normalize();
            var yUnit = y.Normalize();

            return _pointEqualityComparer.Equals(xUnit, yUnit)
                   || _pointEqualityComparer.Equals(xUnit, yUnit.Negate());
        }

        public int GetHashCode(XYZ obj)
        {
            if (obj == null)
                return 0;

            // A vector and its reverse hash alike.
            var unit = obj.Normalize();
            return _pointEqualityComparer.GetHashCode(unit) ^ _pointEqualityComparer.GetHashCode(unit.Negate());
        }
    }
}
