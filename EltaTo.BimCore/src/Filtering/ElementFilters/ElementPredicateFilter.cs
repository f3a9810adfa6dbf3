using Autodesk.Revit.DB;
using EltaTo.Common.Filtering.Interfaces;

namespace EltaTo.BimCore.Filtering.ElementFilters
{
    /// <summary>
    /// An element belongs when the predicate holds for it.
    /// </summary>
    public class ElementPredicateFilter : IFilter<Element>
    {
        private readonly Func<Element, bool> _predicate;

        public ElementPredicateFilter(Func<Element, bool> predicate)
        {
            _predicate = predicate;
        }

        public bool Belongs(Element element)
        {
            return _predicate(element);
        }
    }
}
