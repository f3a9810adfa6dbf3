using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace EltaTo.Wpf.Extensions.ObservableCollections
{
    /// <summary>
    /// The observable collection the tree views bind to.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        public ObservableCollectionEx()
        {
        }

        public ObservableCollectionEx(IEnumerable<T> items) : base(items)
        {
        }

        /// <summary>
        /// The collection's own property changes (its count, its indexer), heard from outside.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged
        {
            add => base.PropertyChanged += value;
            remove => base.PropertyChanged -= value;
        }

        /// <summary>
        /// Adds the items at the end, in their order.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Lets the handler hear the changes of every item the collection holds; an item is heard
        /// once however often this is called.
        /// </summary>
        public void SetPropertyChanged(PropertyChangedEventHandler handler)
        {
            foreach (var item in this)
            {
                if (item is INotifyPropertyChanged notifying)
                {
                    notifying.PropertyChanged -= handler;
                    notifying.PropertyChanged += handler;
                }
            }
        }
    }
}
