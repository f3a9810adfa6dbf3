/*
 * Holds one filter condition of a sort-mark setup and tests Revit elements against it. Only the
 * GUID strings, the criteria text and the join operation are serialized. The provider, comparer
 * and converters are XmlIgnore, so they must be attached after loading before MeetsFilter does any
 * real test. The criteria are kept in a user-facing form and an API form, and the two converters
 * move values between them.
 */
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.Filtering.Model;
using EltaTo.Common.ValueConverter;
using EltaTo.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;
using System.Xml.Serialization;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    public class SMFilter
    {
        string _criteriaApi;
        string _criteria;

        [XmlIgnore]
        public IValueGeterAndSetter<Element, Parameter, object> ValueProvider { get; set; }

        [XmlIgnore]
        public ICriteriaComparer<Element, Parameter, object> CriteriaComparer { get; set; }

        [XmlIgnore]
        public IValueConverter<object, object> CriteriaValueConverterToApi { get; set; }

        [XmlIgnore]
        public IValueConverter<object, object> CriteriaValueConverterFromApi { get; set; }

        public string FilterByGuid { get; set; }

        public string FilterCriteriaGuid { get; set; }

        public string CriteriaApi
        {
            get
            {
                return _criteriaApi;
            }
            set
            {
                _criteriaApi = value;
            }
        }

        public string Criteria
        {
            get
            {
                // When both an API value and a from-API converter exist, the criteria text is
                // recomputed from the API value and the stored _criteria is not used.
                if (_criteriaApi != null && CriteriaValueConverterFromApi != null)
                    return CriteriaValueConverterFromApi.Convert(_criteriaApi, true)?.ToString();
                else
                    return _criteria;
            }
            set
            {
                _criteria = value;

                // Without a to-API converter, CriteriaApi keeps its old value. Criteria set before
                // the converter is attached therefore do not reach the API form.
                if (CriteriaValueConverterToApi != null)
                    CriteriaApi = CriteriaValueConverterToApi.Convert(_criteria, true)?.ToString();
            }

        }

        public FilterBooleanOperation NextFilterJoinOperation { get; set; }

        public SMFilter()
        {

        }

        public bool MeetsFilter(Element element)
        {
            // A filter missing its provider or comparer lets every element through, so an
            // unconfigured filter excludes nothing.
            if (ValueProvider == null || CriteriaComparer == null)
                return true;

            // The stored API value is preferred. Otherwise the criteria text is converted on the
            // spot, which yields null when no to-API converter is attached.
            var criteriaForApi = _criteriaApi ?? CriteriaValueConverterToApi?.Convert(Criteria, true);
            return CriteriaComparer?.MeetsCriteria(element, ValueProvider, criteriaForApi) ?? true;
        }

    }
}
