using Autodesk.Revit.DB;
using EltaTo.Common.Filtering.Interfaces;

namespace EltaTo.BimCore.Filtering
{
    /// <summary>
    /// An element belongs when it belongs to any of the groups; with no groups every element
    /// belongs.
    /// </summary>
    public class MultiCompositeElementFilter : IMultiCompositionFilter<Element>
    {
        public List<ICompositionFilter<Element>> Filters { get; } = new List<ICompositionFilter<Element>>();

        public bool Belongs(Element element)
        {
            return Filters.Count == 0 || Filters.Any(filter => filter.Belongs(element));
        }
    }
}
