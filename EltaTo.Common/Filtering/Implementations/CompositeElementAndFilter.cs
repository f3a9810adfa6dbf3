using System.Collections.Generic;
using System.Linq;
using EltaTo.Common.Filtering.Interfaces;

namespace EltaTo.Common.Filtering.Implementations
{
    /// <summary>
    /// An element belongs when it belongs to every filter; with no filters it belongs.
    /// </summary>
    public class CompositeElementAndFilter<T> : ICompositionFilter<T>
    {
        public List<IFilter<T>> Filters { get; } = new List<IFilter<T>>();

        public bool Belongs(T element)
        {
            return Filters.All(filter => filter.Belongs(element));
        }
    }
}
