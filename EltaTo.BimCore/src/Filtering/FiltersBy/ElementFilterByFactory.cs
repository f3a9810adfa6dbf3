using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.BimCore.Enums;
using EltaTo.BimCore.Services.Parameters;
using EltaTo.BimCore.Services.Parameters.ParameterValues;
using EltaTo.BimCore.Services.Parameters.ValueProviders;
using EltaTo.Common.Filtering.Implementations.CriteriaComparers;

namespace EltaTo.BimCore.Filtering.FiltersBy
{
    /// <summary>
    /// Filters by the built-in parameters of elements.
    /// </summary>
    public static class ElementFilterByFactory
    {
        /// <summary>
        /// The filter by the built-in parameter, its values read as the parameter keeps them: in
        /// the form an element of the document holds it (text when none does).
        /// </summary>
        public static ElementFilterBy GetBuiltinParameterFilter(BuiltInParameter builtInParameter, Document doc, bool isValueSubstitutable = false)
        {
            Parameter sample = new FilteredElementCollector(doc).WhereElementIsNotElementType().ToElements()
                .Select(e => e.get_Parameter(builtInParameter)).FirstOrDefault(p => p != null);
            ElementFilterBy filter = GetBuiltinParameterFilter(builtInParameter, doc, sample?.StorageType ?? StorageType.String);
            filter.IsValueSubstitutable = isValueSubstitutable;
            return filter;
        }

        /// <summary>
        /// The filter by the built-in parameter, which keeps its values in the given form.
        /// </summary>
        public static ElementFilterBy GetBuiltinParameterFilter(BuiltInParameter builtInParameter, Document doc, StorageType storageType)
        {
            return new ElementFilterBy($"{builtInParameter}-Instance--1-{(int)builtInParameter}", LabelUtils.GetLabelFor(builtInParameter), storageType,
                new ByParamValueProvider(new ParameterByBuiltInProvider(builtInParameter)));
        }

        /// <summary>
        /// Whether elements may be filtered by the parameter: it has a definition and keeps a value.
        /// </summary>
        public static bool IsValidParameterForFiltering(Parameter parameter)
        {
            return parameter?.Definition != null && !string.IsNullOrEmpty(parameter.Definition.Name)
                && parameter.StorageType != StorageType.None;
        }

        /// <summary>
        /// The filter by the parameter, found on any element as the given one is found (built-in
        /// by its id, else by name, shared or not), its value compared for equality. Its Guid names
        /// the parameter and whether it is a type or an instance parameter, so that a saved rule
        /// finds it again in another document.
        /// </summary>
        public static ElementFilterBy GetParameterFilter(Parameter parameter, Document doc, bool isValueSubstitutable = false)
        {
            var builtInParameter = (parameter.Definition as InternalDefinition)?.BuiltInParameter ?? BuiltInParameter.INVALID;
            var isType = parameter.Element is ElementType;
            var source = isType
                ? (parameter.IsShared ? ParameterSource.TypeShared : ParameterSource.Type)
                : (parameter.IsShared ? ParameterSource.InstanceShared : ParameterSource.Instance);
            var key = parameter.IsShared
                ? parameter.GUID.ToString()
                : builtInParameter != BuiltInParameter.INVALID ? builtInParameter.ToString() : parameter.Definition.Name;

            var filter = new ElementFilterBy($"{key}-{source}--1-{(int)builtInParameter}", parameter.Definition.Name, parameter.StorageType,
                ParameterValueProviderFactory.Create(parameter))
            {
                IsValueSubstitutable = isValueSubstitutable
            };
            filter.Criterias.Add(new IsValueEqual<Element, Parameter>());
            return filter;
        }
    }
}
