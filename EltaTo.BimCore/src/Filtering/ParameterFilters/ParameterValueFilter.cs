using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueConverter;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Filtering.ParameterFilters
{
    /// <summary>
    /// One rule as a filter: the value read by ValueProvider is compared by CriteriaComparer with
    /// Criteria in its API form. Without a comparer the element belongs.
    /// </summary>
    public class ParameterValueFilter<T, TSource> : IFilter<T>
    {
        public string Criteria { get; set; }
        public IValueConverter<object, object> CriteriaValueConverterToApi { get; set; }
        public IValueGeterAndSetter<T, TSource, object> ValueProvider { get; set; }
        public ICriteriaComparer<T, TSource, object> CriteriaComparer { get; set; }

        public bool Belongs(T element)
        {
            var criteria = CriteriaValueConverterToApi != null
                ? CriteriaValueConverterToApi.Convert(Criteria, true)
                : Criteria;
            return CriteriaComparer?.MeetsCriteria(element, ValueProvider, criteria) ?? true;
        }
    }
}
