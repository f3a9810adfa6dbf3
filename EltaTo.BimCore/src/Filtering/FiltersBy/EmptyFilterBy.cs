using EltaTo.BimCore.Services.Parameters.ValueConverter;
using EltaTo.Common.Filtering.Implementations.CriteriaComparers;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueConverter;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Filtering.FiltersBy
{
    /// <summary>
    /// The filter-by in place when nothing has been chosen: it reads no value and offers only the
    /// empty comparer.
    /// </summary>
    public class EmptyFilterBy<T, TSource> : IFilterBy<T, TSource, object>
    {
        public string Guid => FilterByConstants.EmptyFilterByGuid;

        /// <summary>
        /// Nothing chosen shows as a blank entry.
        /// </summary>
        public string Name => string.Empty;

        public IValueGeterAndSetter<T, TSource, object> ValueProvider => null;

        public List<ICriteriaComparer<T, TSource, object>> Criterias { get; } =
            new List<ICriteriaComparer<T, TSource, object>> { new EmptyCriteriaComparer<T, TSource>() };

        public IValueConverter<object, object> CriteriaValueConverterToApi { get; } = new EmptyValueConverter();

        public IValueConverter<object, object> CriteriaValueConverterFromApi { get; } = new EmptyValueConverter();
    }
}
