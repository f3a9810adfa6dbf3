// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementMulticategoryFilter, elements of any of the given categories.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementMulticategoryFilter : ElementQuickFilter
    {
        private readonly List<ElementId> _categoryIds;

        public ElementMulticategoryFilter(ICollection<ElementId> categoryIds)
        {
            _categoryIds = categoryIds.ToList();
        }

        public override bool PassesFilter(Element element) => element?.Category != null && _categoryIds.Contains(element.Category.Id);
    }
}
