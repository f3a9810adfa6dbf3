/*
 * Provides comparers for three-item and two-item Tuples. Each position is compared and hashed with
 * its own caller-supplied comparer, so tolerant comparers such as the rounding double comparer can
 * be combined into composite keys for dictionaries or Distinct.
 */
using System;
using System.Collections.Generic;

namespace EltaTo.Revit.InsertExtensions.Common.EqualityComparers
{
    public class TupleEqualityComparer<T1, T2, T3> : IEqualityComparer<Tuple<T1, T2, T3>>
    {
        private IEqualityComparer<T1> _t1EqualityComparer;
        private IEqualityComparer<T2> _t2EqualityComparer;
        private IEqualityComparer<T3> _t3EqualityComparer;

        public TupleEqualityComparer(IEqualityComparer<T1> t1EqualityComparer
            , IEqualityComparer<T2> t2EqualityComparer
            , IEqualityComparer<T3> t3EqualityComparer)
        {
            _t1EqualityComparer = t1EqualityComparer;
            _t2EqualityComparer = t2EqualityComparer;
            _t3EqualityComparer = t3EqualityComparer;
        }
        public bool Equals(Tuple<T1, T2, T3> x, Tuple<T1, T2, T3> y)
        {
            // Stops at the first position whose comparer reports a difference. Items are passed as
            // stored, so null handling is left to each item comparer.
            return _t1EqualityComparer.Equals(x.Item1, y.Item1)
                && _t2EqualityComparer.Equals(x.Item2, y.Item2)
                && _t3EqualityComparer.Equals(x.Item3, y.Item3);
        }
        public int GetHashCode(Tuple<T1, T2, T3> obj)
        {
            // XORs the per-item hashes. Tuples that are equal item by item get equal item hashes
            // from their comparers, and therefore the same combined hash.
            return _t1EqualityComparer.GetHashCode(obj.Item1)
                ^ _t2EqualityComparer.GetHashCode(obj.Item2)
                ^ _t3EqualityComparer.GetHashCode(obj.Item3);
        }
    }
    /// <summary>
    /// Two-item counterpart of the comparer above, with the same item-by-item equality and
    /// XOR-combined hash.
    /// </summary>
    public class TupleEqualityComparer<T1, T2> : IEqualityComparer<Tuple<T1, T2>>
    {
        private IEqualityComparer<T2> _t2EqualityComparer;
        private IEqualityComparer<T1> _t1EqualityComparer;

        public TupleEqualityComparer(IEqualityComparer<T1> t1EqualityComparer, IEqualityComparer<T2> t2EqualityComparer)
        {
            _t1EqualityComparer = t1EqualityComparer;
            _t2EqualityComparer = t2EqualityComparer;
        }
        public bool Equals(Tuple<T1, T2> x, Tuple<T1, T2> y)
        {
            return _t1EqualityComparer.Equals(x.Item1, y.Item1)
                && _t2EqualityComparer.Equals(x.Item2, y.Item2);
        }
        public int GetHashCode(Tuple<T1, T2> obj)
        {
            // Tuples that compare equal under both item comparers produce equal hashes here, so
            // this hash stays consistent with Equals.
            return _t1EqualityComparer.GetHashCode(obj.Item1)
                ^ _t2EqualityComparer.GetHashCode(obj.Item2);
        }
    }
}
