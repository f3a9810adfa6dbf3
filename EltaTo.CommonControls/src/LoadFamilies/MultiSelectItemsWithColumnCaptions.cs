/*
 * Bindable list of multi-select items with three caption strings. Replacing Items raises a
 * notification, while the captions are plain properties that do not notify.
 */
using System.Collections.Generic;
using System.ComponentModel;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.LoadFamilies
{
    public class MultiSelectItemsWithColumnCaptions<T>:BindableBase
    {
        public string SelectColumnCaption { get; set; }
        public string SelectWebColumnCaption { get; set; }
        public string DisplayColumnCaption { get; set; }

        private List<MultiSelectItemModel<T>> _items=new List<MultiSelectItemModel<T>>();
        public List<MultiSelectItemModel<T>> Items
        {
            get => _items;
            set
            {
                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }
        public new  event PropertyChangedEventHandler PropertyChanged;

    }
}
