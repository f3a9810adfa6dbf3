using System.Collections.Generic;
using EltaTo.Common.ValueConverter;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.Common.Filtering.Interfaces
{
    /// <summary>
    /// What a rule filters by (e.g. one parameter): how the value is read from an element, the
    /// comparers it offers, and how a typed criterion converts to and from its API form.
    /// </summary>
    public interface IFilterBy<T, TSource, TValue>
    {
        string Guid { get; }

        /// <summary>
        /// What the rule filters by, as the user picks it (e.g. the parameter's name).
        /// </summary>
        string Name { get; }
        IValueGeterAndSetter<T, TSource, TValue> ValueProvider { get; }
        List<ICriteriaComparer<T, TSource, TValue>> Criterias { get; }
        IValueConverter<object, object> CriteriaValueConverterToApi { get; }
        IValueConverter<object, object> CriteriaValueConverterFromApi { get; }
    }
}
