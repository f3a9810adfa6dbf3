using System.Collections.ObjectModel;

namespace EltaTo.Common.Models.Base
{
    /// <summary>
    /// An item of a tree view: the text it shows, the object it stands for and the items under it.
    /// </summary>
    public class TreeViewItemModel
    {
        public string Name { get; set; }

        public object Value { get; set; }

        public ObservableCollection<TreeViewItemModel> Children { get; } = new ObservableCollection<TreeViewItemModel>();
    }
}
