using System.Collections.ObjectModel;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.UI.DisplayModel
{
    /// <summary>
    /// A combo box's items, each shown by its name, and the value chosen. Derived classes keep the
    /// chosen value in their model by overriding <see cref="CurrentItem"/>.
    /// </summary>
    public class ComboBoxVm<T> : BindableBase
    {
        private ObservableCollection<global::EltaTo.Common.Model.DisplayModel<T>> _availableItems = new ObservableCollection<global::EltaTo.Common.Model.DisplayModel<T>>();
        private T _currentItem;

        public ObservableCollection<global::EltaTo.Common.Model.DisplayModel<T>> AvailableItems
        {
            get => _availableItems;
            set => SetProperty(ref _availableItems, value);
        }

        public virtual T CurrentItem
        {
            get => _currentItem;
            set => SetProperty(ref _currentItem, value);
        }
    }
}
