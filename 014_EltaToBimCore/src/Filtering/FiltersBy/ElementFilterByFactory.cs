using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.BimCore.Services.Parameters;
using EltaTo.BimCore.Services.Parameters.ParameterValues;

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
    }
}
