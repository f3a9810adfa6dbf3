// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.LogicalAndFilter.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class LogicalAndFilter : ElementLogicalFilter
    {
        private readonly List<ElementFilter> _filters;

        public LogicalAndFilter(IList<ElementFilter> filters)
        {
            _filters = new List<ElementFilter>(filters);
        }

        /// <summary>
        /// An element passes when it passes every filter.
        /// </summary>
        public override bool PassesFilter(Element element) => _filters.TrueForAll(f => f.PassesFilter(element));
    }
}
