using System.Collections.Generic;
using System.Linq;
using EltaTo.BimCore.Filtering.FiltersBy;
using EltaTo.Common.Filtering.Interfaces;
using Autodesk.Revit.DB;

namespace EltaTo.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// What the rules of a types filter filter by: the empty filter-by and the filters by the
    /// parameters of the document's family types that the rules name.
    /// </summary>
    internal static class TypesFilterAvailableFilters
    {
        public static List<IFilterBy<Element, Parameter, object>> Get(TypesFilter typesFilter, Document doc)
        {
            var result = new List<IFilterBy<Element, Parameter, object>> { new EmptyFilterBy<Element, Parameter>() };
            var wanted = typesFilter?.Filters?.Where(x => !x.IsEmpty()).Select(x => x.FilterByGuid).Distinct().ToList()
                         ?? new List<string>();
            if (doc == null || !wanted.Any())
            {
                return result;
            }

            foreach (var type in new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).ToElements())
            {
                foreach (Parameter parameter in type.Parameters)
                {
                    if (!ElementFilterByFactory.IsValidParameterForFiltering(parameter))
                    {
                        continue;
                    }

                    var filter = ElementFilterByFactory.GetParameterFilter(parameter, doc, false);
                    // A rule saved with a shorter Guid finds the filter whose Guid begins with it.
                    if (wanted.Any(x => filter.Guid == x || filter.Guid.StartsWith(x + "-")) && result.All(x => x.Guid != filter.Guid))
                    {
                        result.Add(filter);
                    }
                }

                // Every rule has found what it filters by: the other types need not be read.
                if (wanted.All(x => result.Any(f => f.Guid == x || f.Guid.StartsWith(x + "-"))))
                {
                    break;
                }
            }

            return result;
        }
    }
}
