using System.Collections;

namespace EltaTo.Utilities
{
    public static class CollectionUtils
    {
        public static bool IsNullOrEmptyIList(this IList list)
        {
            return list == null || list.Count == 0;
        }
    }
}
