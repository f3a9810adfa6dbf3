using System.Collections.Generic;

namespace EltaTo.Utilities
{
    public static class ListUtils
    {
        /// <summary>
        /// Moves the item to the place right after the other item; nothing happens when either is
        /// missing from the list.
        /// </summary>
        public static void MoveItemAfterItem<T>(this List<T> list, T item, T afterItem)
        {
            if (item == null || afterItem == null || !list.Contains(item) || !list.Contains(afterItem))
            {
                return;
            }
            list.Remove(item);
            list.Insert(list.IndexOf(afterItem) + 1, item);
        }
    }
}
