using System.Collections.Generic;

namespace EltaTo.Common.Filtering.Interfaces
{
    /// <summary>
    /// A filter made of groups of filters; each group joins its filters by its own operation.
    /// </summary>
    public interface IMultiCompositionFilter<T> : IFilter<T>
    {
        List<ICompositionFilter<T>> Filters { get; }
    }
}
