using System.Collections.Generic;
using System.Collections.ObjectModel;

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
    }
}
