using System;
using System.Globalization;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.Common.Filtering.Implementations.CriteriaComparers
{
    /// <summary>
    /// The element's value read through the provider equals the criterion: as numbers when both
    /// read as numbers (invariant culture), else as text (ordinal). A missing value equals an empty
    /// criterion. Guid identifies this comparer in saved filters.
    /// </summary>
    public class IsValueEqual<T, TSource> : ICriteriaComparer<T, TSource, object>
    {
        private const double Tolerance = 1e-9;

        public string Guid => "9C3E2A71-5B84-4F0D-8E6A-3D17C2B95F40";

        public bool MeetsCriteria(T element, IValueGeterAndSetter<T, TSource, object> valueProvider, object criteria)
        {
            var value = Convert.ToString(valueProvider?.Provide(element), CultureInfo.InvariantCulture) ?? string.Empty;
            var criteriaText = Convert.ToString(criteria, CultureInfo.InvariantCulture) ?? string.Empty;

            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)
                && double.TryParse(criteriaText, NumberStyles.Float, CultureInfo.InvariantCulture, out var criteriaNumber))
            {
                return Math.Abs(number - criteriaNumber) < Tolerance;
            }

            return string.Equals(value, criteriaText, StringComparison.Ordinal);
        }
    }
}
