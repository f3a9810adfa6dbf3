using System.Collections.ObjectModel;
using EltaTo.Common.Models.Base;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.UploadingEditingFramework.RepositoryManagerHelpers.Views
{
    /// <summary>
    /// A repository manager's model: the items of the repository, the slots (configurations of
    /// details or tags) they can be dropped onto, and the editor of the selected slot.
    /// </summary>
    public abstract class UploadDetailOrTagSlotsViewModelBase : BindableBase
    {
        private TreeViewItemModel _selectedSlot;
        private object _editor;

        public ObservableCollection<IRepositoryItemViewModel> RepositoryItems { get; } = new ObservableCollection<IRepositoryItemViewModel>();

        public ObservableCollection<TreeViewItemModel> Slots { get; } = new ObservableCollection<TreeViewItemModel>();

        /// <summary>
        /// Selecting a slot builds its editor; none for no slot.
        /// </summary>
        public TreeViewItemModel SelectedSlot
        {
            get => _selectedSlot;
            set
            {
                if (SetProperty(ref _selectedSlot, value))
                    Editor = value == null ? null : CreateEditor(value);
            }
        }

        public object Editor
        {
            get => _editor;
            private set => SetProperty(ref _editor, value);
        }

        /// <summary>
        /// Reads the repository items and the slots anew.
        /// </summary>
        public abstract void Reload();

        protected abstract object CreateEditor(TreeViewItemModel slot);
    }
}
