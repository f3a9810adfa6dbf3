using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Common.Filtering.Interfaces;

namespace EltaTo.BimCore.Filtering.ElementFilters
{
    /// <summary>
    /// An element belongs when its category is one of the categories, given by id value.
    /// </summary>
    public class ElementsCategoryFilter : IFilter<Element>
    {
        private readonly HashSet<long> _categoryIds;

        public ElementsCategoryFilter(List<long> categoryIds)
        {
            _categoryIds = new HashSet<long>(categoryIds);
        }

        public bool Belongs(Element element)
        {
            return element?.Category != null && _categoryIds.Contains(element.Category.Id.Value);
        }
    }
}
