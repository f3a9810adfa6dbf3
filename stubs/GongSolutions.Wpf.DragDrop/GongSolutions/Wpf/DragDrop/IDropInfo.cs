// Stand-in for the package gong-wpf-dragdrop (GongSolutions.Wpf.DragDrop, not served here): what a
// drop handler is told about a drop.
using System.Collections;

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDropInfo
    {
        /// <summary>The dragged item.</summary>
        object Data { get; }

        /// <summary>The item under the drop point.</summary>
        object TargetItem { get; }

        /// <summary>The items of the control dropped on.</summary>
        IEnumerable TargetCollection { get; }

        /// <summary>Index in the target collection the item goes to.</summary>
        int InsertIndex { get; }
    }
}
