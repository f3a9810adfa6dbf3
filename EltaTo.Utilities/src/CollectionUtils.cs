using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Utilities
{
    public static class CollectionUtils
    {
        /// <summary>
        /// True when the list is null or holds no items.
        /// </summary>
        public static bool IsNullOrEmptyIList<T>(this IEnumerable<T> list)
        {
            return list == null || !list.Any();
        }

        /// <summary>
        /// True when the list is null or holds no items.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> list)
        {
            return list == null || !list.Any();
        }
    }
}
