// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementMulticategoryFilter, passes elements of any of the categories.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementMulticategoryFilter : ElementQuickFilter
    {
        private readonly List<ElementId> _categoryIds;

        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories)
            : this(categories, false)
        {
        }

        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories, bool inverted)
            : base(inverted)
        {
            _categoryIds = categories.Select(c => new ElementId(c)).ToList();
        }

        public ElementMulticategoryFilter(ICollection<ElementId> categoryIds)
            : this(categoryIds, false)
        {
        }

        public ElementMulticategoryFilter(ICollection<ElementId> categoryIds, bool inverted)
            : base(inverted)
        {
            _categoryIds = categoryIds.ToList();
        }

        internal override bool Matches(Element element) => element.Category != null && _categoryIds.Contains(element.Category.Id);
    }
}
