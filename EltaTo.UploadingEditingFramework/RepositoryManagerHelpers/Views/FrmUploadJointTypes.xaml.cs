using System.Windows;
using EltaTo.Common.Models.Base;
using GongSolutions.Wpf.DragDrop;

namespace EltaTo.UploadingEditingFramework.RepositoryManagerHelpers.Views
{
    /// <summary>
    /// The repository manager's panel: the repository items, dragged onto the slots beside them,
    /// and the editor of the selected slot. The window that holds it reads how it is to be shown.
    /// </summary>
    public partial class FrmUploadJointTypes : IDropTarget
    {
        public FrmUploadJointTypes()
        {
            InitializeComponent();
            GongSolutions.Wpf.DragDrop.DragDrop.SetDropHandler(SlotsTree, this);
        }

        /// <summary>
        /// Whether the holding window is shown as a tool window.
        /// </summary>
        public bool ToolWindow { get; set; } = true;

        /// <summary>
        /// Whether the slots are configurations of details edited here: only then is the editor of
        /// the selected slot shown.
        /// </summary>
        public bool ForFramingDimensioningDetailsConfig
        {
            get => EditorHost.Visibility == Visibility.Visible;
            set => EditorHost.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }

        public MoveItemCommand MoveItemAction { get; set; }

        /// <summary>
        /// Whether the holding window closes with a dialog result of true.
        /// </summary>
        public bool ReturnDialogResult { get; set; }

        public void Drop(IDropInfo dropInfo)
        {
            if (MoveItemAction != null && dropInfo.Data is IRepositoryItemViewModel item)
                MoveItemAction.Execute(DataContext as UploadDetailOrTagSlotsViewModelBase, item, dropInfo);
        }

        private void SlotsTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (DataContext is UploadDetailOrTagSlotsViewModelBase viewModel)
                viewModel.SelectedSlot = e.NewValue as TreeViewItemModel;
        }
    }
}
