using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueConverter;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Filtering.ParameterFilters
{
    /// <summary>
    /// An element belongs when its parameter value, read as text, meets any one of the criteria
    /// (each in its API form) by CriteriaComparer. Without a comparer the element belongs.
    /// </summary>
    public class ParameterMultiValueFilter : IFilter<Element>, IValueGeterAndSetter<Element, Parameter, string>
    {
        public List<string> Criteria { get; set; } = new List<string>();
        public IValueConverter<object, object> CriteriaValueConverterToApi { get; set; }
        public IValueGeterAndSetter<Element, Parameter, object> ValueProvider { get; set; }
        public ICriteriaComparer<Element, Parameter, string> CriteriaComparer { get; set; }

        public bool Belongs(Element element)
        {
            if (CriteriaComparer == null)
            {
                return true;
            }
            return Criteria.Any(criterion =>
            {
                object apiCriterion = CriteriaValueConverterToApi != null
                    ? CriteriaValueConverterToApi.Convert(criterion, true)
                    : criterion;
                return CriteriaComparer.MeetsCriteria(element, this, apiCriterion?.ToString());
            });
        }

        /// <summary>
        /// The comparers read the value as text through the filter itself.
        /// </summary>
        IValueProvider<Element, Parameter> IValueGeterAndSetter<Element, Parameter, string>.ParameterProvider
        {
            get => ValueProvider?.ParameterProvider;
            set => ValueProvider.ParameterProvider = value;
        }

        string IValueProvider<Element, string>.Provide(Element item)
        {
            return ValueProvider?.Provide(item)?.ToString();
        }

        bool IValueSetter<Element, string>.SetValue(Element item, string value)
        {
            return ValueProvider != null && ValueProvider.SetValue(item, value);
        }
    }
}
