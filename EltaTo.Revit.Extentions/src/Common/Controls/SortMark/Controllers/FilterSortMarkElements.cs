using Autodesk.Revit.DB;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.Filtering.Model;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMark.Controllers
{
    /// <summary>
    /// The element filter of a sort mark configuration: its set filters read from left to right,
    /// each joined to the ones before it by the join operation of the filter before it.
    /// </summary>
    public class FilterSortMarkElements : IFilter<Element>
    {
        private readonly List<SMFilter> _filters;

        private FilterSortMarkElements(List<SMFilter> filters)
        {
            _filters = filters;
        }

        public static FilterSortMarkElements ConstructCompositionFilter(List<Element> elements, SMConfig config)
        {
            // A filter without a value provider or a comparer is not set and takes no part.
            var filters = config.ElementsFilter.Where(x => x.ValueProvider != null && x.CriteriaComparer != null).ToList();
            return new FilterSortMarkElements(filters);
        }

        public bool Belongs(Element element)
        {
            if (_filters.Count == 0)
                return true;

            var result = _filters[0].MeetsFilter(element);
            for (var i = 1; i < _filters.Count; i++)
            {
                if (_filters[i - 1].NextFilterJoinOperation == FilterBooleanOperation.Or)
                    result = result || _filters[i].MeetsFilter(element);
                else
                    result = result && _filters[i].MeetsFilter(element);
            }

            return result;
        }
    }
}
