using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.Filtering.Model;
using EltaTo.Repository.Data.Factory.Interfaces;

namespace EltaTo.Common.Filtering.Implementations
{
    /// <summary>
    /// Builds the empty composition that joins its filters by the given operation.
    /// </summary>
    public class CompositionElementFilterFactory<T> : IFactory<ICompositionFilter<T>, FilterBooleanOperation>
    {
        public ICompositionFilter<T> Construct(FilterBooleanOperation operation)
        {
            if (operation == FilterBooleanOperation.Or)
                return new CompositeElementOrFilter<T>();
            return new CompositeElementAndFilter<T>();
        }
    }
}
