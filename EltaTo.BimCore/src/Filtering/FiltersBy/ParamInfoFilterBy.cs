using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.BimCore.Models.Parameters;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueConverter;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Filtering.FiltersBy
{
    /// <summary>
    /// Filtering by one parameter: its id, value provider, comparer and converters are the
    /// parameter's own.
    /// </summary>
    public class ParamInfoFilterBy : IFilterBy<Element, Parameter, object>
    {
        private readonly IParamInfo _paramInfo;

        public ParamInfoFilterBy(IParamInfo paramInfo)
        {
            _paramInfo = paramInfo;
        }

        public string Guid => _paramInfo.Uid;

        public string Name => _paramInfo.Name;

        public IValueGeterAndSetter<Element, Parameter, object> ValueProvider => _paramInfo.ParameterProvider;

        public List<ICriteriaComparer<Element, Parameter, object>> Criterias => new List<ICriteriaComparer<Element, Parameter, object>> { _paramInfo.CriteriaComparer };

        public IValueConverter<object, object> CriteriaValueConverterToApi => _paramInfo.ValueConverterToApi;

        public IValueConverter<object, object> CriteriaValueConverterFromApi => _paramInfo.ValueConverterFromApi;

        /// <summary>
        /// Shown as the parameter: its name and where it comes from.
        /// </summary>
        public override string ToString()
        {
            return _paramInfo.ToString();
        }
    }
}
