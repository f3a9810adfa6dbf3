using System;
using System.Collections.Generic;

namespace EltaTo.Utilities.Comparers
{
    /// <summary>
    /// Doubles are equal when they round to the same four decimals, so
    /// values read from the model group together despite small differences.
    /// </summary>
    public class DoubleEqualityComparer : IEqualityComparer<double>
    {
        private const int Decimals = 4;

        public bool Equals(double x, double y)
        {
            return Math.Round(x, Decimals).Equals(Math.Round(y, Decimals));
        }

        public int GetHashCode(double obj)
        {
            return Math.Round(obj, Decimals).GetHashCode();
        }
    }
}
