// Stand-in for the package gong-wpf-dragdrop (GongSolutions.Wpf.DragDrop, not served here): the
// default drop handler, which moves the dropped item to the insert index of the target's items.
using System.Collections;

namespace GongSolutions.Wpf.DragDrop
{
    public class DefaultDropHandler : IDropTarget
    {
        public virtual void Drop(IDropInfo dropInfo)
        {
            if (dropInfo?.Data == null || !(dropInfo.TargetCollection is IList list) || list.IsReadOnly || list.IsFixedSize)
            {
                return;
            }
            int insertIndex = dropInfo.InsertIndex;
            int oldIndex = list.IndexOf(dropInfo.Data);
            if (oldIndex >= 0)
            {
                list.RemoveAt(oldIndex);
                if (oldIndex < insertIndex)
                {
                    insertIndex--;
                }
            }
            if (insertIndex < 0 || insertIndex > list.Count)
            {
                insertIndex = list.Count;
            }
            list.Insert(insertIndex, dropInfo.Data);
        }
    }
}
