using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.Common.Filtering.Implementations.CriteriaComparers.StringComparers
{
    /// <summary>
    /// The element's value read through the provider equals the criterion text (ordinal). Guid
    /// identifies this comparer in saved filters.
    /// </summary>
    public class IsStringEqual<T, TSource> : ICriteriaComparer<T, TSource, string>
    {
        public string Guid => "5E1F4B0C-7C2A-4D6B-9E43-2B8F0A6C1D57";

        public bool MeetsCriteria(T element, IValueGeterAndSetter<T, TSource, string> valueProvider, string criteria)
        {
            return string.Equals(valueProvider.Provide(element), criteria);
        }
    }
}
