/*
 * Base row model that pairs an item with two choices that exclude each other, load from PC and
 * load from web. Setting either one to true clears the other, and setting one to false changes
 * only that one. Both notifications fire on every set, so bound checkboxes refresh together. Item
 * raises no notification.
 */
using System.ComponentModel;

namespace EltaTo.CommonControls.LoadFamilies
{
    public class SelectItemModel<T> : INotifyPropertyChanged
    {
        private T _item;
        private bool _isSelectedLoad;
        private bool _isSelectedWebLoad;

        public SelectItemModel()
        {
        }

        public bool IsSelectedLoad
        {
            get => _isSelectedLoad;
            set
            {
                if (value)
                {
                    _isSelectedLoad = value;
                    _isSelectedWebLoad = false;
                }
                else
                {
                    _isSelectedLoad = value;
                }
                OnPropertyChanged(nameof(IsSelectedLoad));
                OnPropertyChanged(nameof(IsSelectedWebLoad));
            }
        }
        public bool IsSelectedWebLoad
        {
            get => _isSelectedWebLoad;
            set
            {
                if (value)
                {
                    _isSelectedLoad = false;
                    _isSelectedWebLoad = value;
                }
                else
                {
                    _isSelectedWebLoad = value;
                }
                OnPropertyChanged(nameof(IsSelectedLoad));
                OnPropertyChanged(nameof(IsSelectedWebLoad));
            }
        }

        public T Item
        {
            get => _item;
            set => _item = value;
        }

        /// <summary>
        /// Order matters: with both arguments true, the later web setter wins and IsSelectedLoad
        /// ends false.
        /// </summary>
        public SelectItemModel(T item, bool isSelectedLoad, bool isSelectedWebLoad)
        {
            IsSelectedLoad = isSelectedLoad;
            IsSelectedWebLoad = isSelectedWebLoad;
            Item = item;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
