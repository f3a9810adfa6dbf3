using System.Windows.Controls;

namespace EltaTo.TreeListViewControl
{
    /// <summary>
    /// An item of a <see cref="TreeListView"/>.
    /// </summary>
    public class TreeListViewItem : TreeViewItem
    {
    }
}
