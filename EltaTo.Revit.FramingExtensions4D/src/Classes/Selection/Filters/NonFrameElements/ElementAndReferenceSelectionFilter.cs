/*
 * Splits a selection filter's two decisions between two other filters: element checks go to the
 * element filter and reference checks go to the reference filter. This lets face-picking filters
 * pair a fixed element test with a reference test supplied by the caller.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements
{
    public class ElementAndReferenceSelectionFilter : ISelectionFilter
    {
        private readonly ISelectionFilter _elementFilter;
        private readonly ISelectionFilter _referenceFilter;

        public ElementAndReferenceSelectionFilter(ISelectionFilter elementFilter, ISelectionFilter referenceFilter)
        {
            _elementFilter = elementFilter;
            _referenceFilter = referenceFilter;
        }

        public bool AllowElement(Element elem)
        {
            return _elementFilter.AllowElement(elem);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _referenceFilter.AllowReference(reference, position);
        }
    }
}
