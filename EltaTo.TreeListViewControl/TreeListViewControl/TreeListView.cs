using System.Windows.Controls;

namespace EltaTo.TreeListViewControl
{
    /// <summary>
    /// A tree whose items show in rows; the parts bind its items, their templates and its selection.
    /// </summary>
    public class TreeListView : TreeView
    {
    }
}
