/*
 * Compares doubles after rounding both to a fixed number of decimals, four by default, and hashes
 * the rounded value so that values judged equal also hash alike.
 */
using System;
using System.Collections.Generic;

namespace EltaTo.Revit.InsertExtensions.Common.EqualityComparers
{
    public class DoubleEqualityComparer : IEqualityComparer<double>
    {
        public DoubleEqualityComparer() : this(4) { }
        public DoubleEqualityComparer(int decimals)
        {
            this.Decimals = decimals;
        }
        public int Decimals { get; private set; }
        public bool Equals(double x, double y)
        {
            // With four decimals, 1.00004 and 0.99996 both round to 1.0 and count as equal, while
            // 1.00004 and 1.00006 round to 1.0 and 1.0001 and differ.
            return Math.Round(x, Decimals).Equals(Math.Round(y, Decimals));
        }
        public int GetHashCode(double obj)
        {
            return Math.Round(obj, Decimals).GetHashCode();
        }
    }
}
