/*
 * Listens to each held item's PropertyChanged and turns every item change into a Replace of the
 * collection at that item's index, then raises ItemPropertyChanged with the item as sender.
 * Subscriptions follow add, remove, move and Clear.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace EltaTo.Wpf.Extensions.ObservableCollections
{
    /// <summary>
    /// An observable collection that also reports a change of any item's property, as a Replace of
    /// that item, so views bound to the collection refresh, and to the ItemPropertyChanged
    /// handlers with the item as sender.
    /// </summary>
    public class ObservableCollectionWithItemChangeEvent<T> : ObservableCollection<T> where T : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler ItemPropertyChanged;

        public ObservableCollectionWithItemChangeEvent()
        {
        }

        /// <summary>
        /// The base constructor copies the items without raising CollectionChanged, so they are
        /// subscribed here.
        /// </summary>
        public ObservableCollectionWithItemChangeEvent(IEnumerable<T> items) : base(items)
        {
            foreach (var item in this)
            {
                item.PropertyChanged += OnItemPropertyChanged;
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Replace is skipped because the Replace raised for an item change names the same item
            // as old and new, so its subscription stays as it is.
            if (e.Action != NotifyCollectionChangedAction.Replace)
            {
                if (e.OldItems != null)
                {
                    foreach (T item in e.OldItems)
                        item.PropertyChanged -= OnItemPropertyChanged;
                }

                if (e.NewItems != null)
                {
                    foreach (T item in e.NewItems)
                        item.PropertyChanged += OnItemPropertyChanged;
                }
            }

            base.OnCollectionChanged(e);
        }

        /// <summary>
        /// A reset event carries no old items, so the items are unsubscribed here before the base
        /// empties the list.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                item.PropertyChanged -= OnItemPropertyChanged;
            }

            base.ClearItems();
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // IndexOf finds the first equal item. A sender no longer held gives -1 and is ignored.
            var index = IndexOf((T)sender);
            if (index < 0)
                return;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, sender, sender, index));
            ItemPropertyChanged?.Invoke(sender, e);
        }
    }
}
