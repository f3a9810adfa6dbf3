using System.Collections.Generic;
using System.Linq;
using EltaTo.Common.Filtering.Interfaces;

namespace EltaTo.Common.Filtering.Implementations
{
    /// <summary>
    /// An element belongs when it belongs to any filter; with no filters there is no condition and
    /// it belongs.
    /// </summary>
    public class CompositeElementOrFilter<T> : ICompositionFilter<T>
    {
        public List<IFilter<T>> Filters { get; } = new List<IFilter<T>>();

        public bool Belongs(T element)
        {
            return Filters.Count == 0 || Filters.Any(filter => filter.Belongs(element));
        }
    }
}
