/*
 * View model for a tree configuration window. It holds an arbitrary model object and the
 * collection of root nodes. Save, save-as and rename are empty virtual hooks for derived windows
 * to override.
 */
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.CommonControls.UI.TreeConfiguration.Classes
{
    public class TreeWindowVM
    {
        public TreeWindowVM(object model)
        {
            Model = model;
        }
        
        public object Model { get; set; }

        /// <summary>
        /// This starts as an empty collection, so TreeNodes is non-null unless the setter assigns
        /// null.
        /// </summary>
        ObservableCollectionEx<TreeViewNodeProvider> treeNodes = new ObservableCollectionEx<TreeViewNodeProvider>();
        public ObservableCollectionEx<TreeViewNodeProvider> TreeNodes
        {
            get => treeNodes;
            set => treeNodes = value;
        }
        
        public virtual void SaveConfig()
        {
            
        }
        public virtual void SaveAsConfig()
        {
            
        }
        public virtual void RenameConfig()
        {
            
        }
    }
}
