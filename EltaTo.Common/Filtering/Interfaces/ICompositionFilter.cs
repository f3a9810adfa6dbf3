using System.Collections.Generic;

namespace EltaTo.Common.Filtering.Interfaces
{
    /// <summary>
    /// A filter made of other filters, joined by the composition's own operation.
    /// </summary>
    public interface ICompositionFilter<T> : IFilter<T>
    {
        List<IFilter<T>> Filters { get; }
    }
}
