using System.Collections;

namespace EltaTo.Utilities
{
    public static class CollectionUtils
    {
        /// <summary>
        /// True when the list is null or holds no items.
        /// </summary>
        public static bool IsNullOrEmptyIList(this IList list)
        {
            return list == null || list.Count == 0;
        }
    }
}
