using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry.Comparers
{
    /// <summary>
    /// Vectors equal within 1e-6; with compareByAnyDirection opposite vectors are equal too.
    /// </summary>
    public class VectorsEqualityComparer : IEqualityComparer<XYZ>
    {
        private readonly bool _compareByAnyDirection;

        public VectorsEqualityComparer(bool compareByAnyDirection)
        {
            _compareByAnyDirection = compareByAnyDirection;
        }

        public bool Equals(XYZ x, XYZ y)
        {
            if (x == null || y == null)
                return x == null && y == null;

            return _compareByAnyDirection
                ? VectorUtils.IsVectorsEqualAnySideByPointCompare(x, y, 1e-6)
                : x.IsTwoPointsEqualByDoubleComparison(y, 1e-6);
        }

        /// <summary>
        /// One hash for all vectors, so that the tolerance (and the direction rule) decides.
        /// </summary>
        public int GetHashCode(XYZ obj)
        {
            return 0;
        }
    }
}
