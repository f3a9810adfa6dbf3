/*
 * Listens to each held item's PropertyChanged and reports each item change as a Replace at the
 * item's index, so bindings refresh that item. Subscriptions follow add, remove and move events,
 * and Clear, whose reset event names no items.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace EltaTo.Wpf.Extensions.ObservableCollections
{
    /// <summary>
    /// An observable collection of items that tell their property changes; a change of any item's
    /// property is reported as a Replace of that item, so views bound to the collection refresh.
    /// </summary>
    public class TrulyObservableCollection<T> : ObservableCollection<T> where T : INotifyPropertyChanged
    {
        public TrulyObservableCollection()
        {
        }

        /// <summary>
        /// The base copies the list without raising CollectionChanged, so the same items are
        /// subscribed here.
        /// </summary>
        public TrulyObservableCollection(List<T> items) : base(items)
        {
            foreach (var item in items)
            {
                item.PropertyChanged += ItemPropertyChanged;
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Replace is passed over since the Replace raised for a change names one item as both
            // old and new, leaving its subscription as it is.
            if (e.OldItems != null && e.Action != NotifyCollectionChangedAction.Replace)
            {
                foreach (T item in e.OldItems)
                {
                    item.PropertyChanged -= ItemPropertyChanged;
                }
            }

            if (e.NewItems != null && e.Action != NotifyCollectionChangedAction.Replace)
            {
                foreach (T item in e.NewItems)
                {
                    item.PropertyChanged += ItemPropertyChanged;
                }
            }

            base.OnCollectionChanged(e);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                item.PropertyChanged -= ItemPropertyChanged;
            }

            base.ClearItems();
        }

        private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var item = (T)sender;
            // IndexOf gives the first equal item's index. An item held twice is subscribed twice,
            // so each of its changes raises two Replaces at that index.
            var index = IndexOf(item);
            if (index >= 0)
            {
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, item, index));
            }
        }
    }
}
