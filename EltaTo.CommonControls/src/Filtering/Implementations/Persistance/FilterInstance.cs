/*
 * Wraps a persisted filter rule with the services needed to test elements. The constructor copies
 * the persisted fields over, and AllowElement asks the criteria comparer whether an element's
 * value, read through ValueProvider, meets the stored criteria.
 */
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueConverter;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Utilities;
using Autodesk.Revit.DB;

namespace EltaTo.CommonControls.Filtering.Implementations.Persistance
{
    public class FilterInstance : PersistedFilterWithBooleanOperation
    {
        public IValueGeterAndSetter<Element, Parameter, object> ValueProvider { get; set; }
        public ICriteriaComparer<Element, Parameter, object> CriteriaComparer { get; set; }
        public IValueConverter<object, object> CriteriaValueConverterToApi { get; set; }
        public IValueConverter<object, object> CriteriaValueConverterFromApi { get; set; }
        /// <summary>
        /// Copies both inheritance levels, so the rule fields and BooleanOperation all carry over
        /// from the source filter.
        /// </summary>
        public FilterInstance(PersistedFilterWithBooleanOperation filter)
        {
            ReflectionUtils.CopyBaseClassValuesToDerivedClass<PersistedFilter, FilterInstance>(filter, this);
            ReflectionUtils.CopyBaseClassValuesToDerivedClass<PersistedFilterWithBooleanOperation, FilterInstance>(filter, this);
        }

        /// <summary>
        /// A null CriteriaComparer lets every element through. When CriteriaApi is null and a
        /// comparer is present, Criteria is converted first, so CriteriaValueConverterToApi must
        /// then be set.
        /// </summary>
        public bool AllowElement(Element element)
        {
            if (CriteriaApi != null)
            {
                return CriteriaComparer?.MeetsCriteria(element, ValueProvider, CriteriaApi) ?? true;
            }

            return CriteriaComparer?.MeetsCriteria(element, ValueProvider, CriteriaValueConverterToApi.Convert(Criteria, true)) ?? true;
        }
    }
}
