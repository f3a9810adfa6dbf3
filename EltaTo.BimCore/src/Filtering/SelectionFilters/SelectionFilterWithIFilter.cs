using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Common.Filtering.Interfaces;

namespace EltaTo.BimCore.Filtering.SelectionFilters
{
    /// <summary>
    /// Lets the user pick only the elements that belong to the given filter.
    /// </summary>
    public class SelectionFilterWithIFilter : ISelectionFilter
    {
        private readonly IFilter<Element> _filter;

        public SelectionFilterWithIFilter(IFilter<Element> filter)
        {
            _filter = filter;
        }

        public bool AllowElement(Element elem)
        {
            return elem != null && _filter.Belongs(elem);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
