using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.CollectionExtensions
{
    /// <summary>
    /// Extensions for sequences and lists.
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// The items that are of the type, as that type; null items and items of other types are
        /// left out.
        /// </summary>
        public static IEnumerable<TResult> WhereNotNullCastExt<TResult>(this System.Collections.IEnumerable source)
        {
            return source.OfType<TResult>();
        }

        /// <summary>
        /// The items that are not null, in order.
        /// </summary>
        public static IEnumerable<T> WhereNotNullExt<T>(this IEnumerable<T> source)
        {
            return source.Where(item => item != null);
        }

        /// <summary>
        /// A sequence of this one item.
        /// </summary>
        public static IEnumerable<T> OfOneExt<T>(this T item)
        {
            return new[] { item };
        }

        /// <summary>
        /// Swaps the items at the two indexes.
        /// </summary>
        public static void SwapIndexes<T>(this IList<T> list, int index1, int index2)
        {
            T item = list[index1];
            list[index1] = list[index2];
            list[index2] = item;
        }

        /// <summary>
        /// The items as a set, equal items (by the comparer) kept once.
        /// </summary>
        public static HashSet<T> ToHashSetExt<T>(this IEnumerable<T> source, IEqualityComparer<T> comparer = null)
        {
            return new HashSet<T>(source, comparer ?? EqualityComparer<T>.Default);
        }

        /// <summary>
        /// The items that match, in order, as a new list.
        /// </summary>
        public static List<T> FindAllExt<T>(this IEnumerable<T> source, Func<T, bool> match)
        {
            return source.Where(match).ToList();
        }

        /// <summary>
        /// Runs the action on every item, in order.
        /// </summary>
        public static void ForEachExt<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// The item with the greatest value and that value; the first such item on a tie. Throws on
        /// an empty sequence.
        /// </summary>
        public static Tuple<T, double> GetMax<T>(this IEnumerable<T> source, Func<T, double> selector)
        {
            return source.Select(x => Tuple.Create(x, selector(x))).OrderByDescending(x => x.Item2).First();
        }

        /// <summary>
        /// True when the sequence is not null and holds at least one item.
        /// </summary>
        public static bool IsNotEmpty<T>(this IEnumerable<T> source)
        {
            return source != null && source.Any();
        }

        /// <summary>
        /// True when the sequence is null or holds no item.
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }

        /// <summary>
        /// True when the item equals one of the items given.
        /// </summary>
        public static bool In<T>(this T item, params T[] items)
        {
            return items.Contains(item);
        }

        /// <summary>
        /// The items in their order, leaving out each one whose key an earlier item had.
        /// </summary>
        public static IEnumerable<T> DistinctByExt<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector, IEqualityComparer<TKey> comparer = null)
        {
            var seen = new HashSet<TKey>(comparer ?? EqualityComparer<TKey>.Default);
            foreach (var item in source)
            {
                if (seen.Add(keySelector(item)))
                    yield return item;
            }
        }
    }
}
