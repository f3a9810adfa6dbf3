// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementLogicalFilter, a filter combining other filters.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class ElementLogicalFilter : ElementFilter
    {
        protected ElementLogicalFilter(IList<ElementFilter> filters)
        {
            Filters = filters.ToList();
        }

        internal List<ElementFilter> Filters { get; }

        public void SetFilters(IList<ElementFilter> filters)
        {
            Filters.Clear();
            Filters.AddRange(filters);
        }
    }
}
