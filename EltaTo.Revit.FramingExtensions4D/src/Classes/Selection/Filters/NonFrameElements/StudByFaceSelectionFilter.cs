/*
 * Pairs a new FrameHostStudSelectionFilter for element checks with a caller-supplied reference
 * filter, so face picks are limited to studs of frame hosts.
 */
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.FrameHost;


namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements
{
    public class StudByFaceSelectionFilter : ElementAndReferenceSelectionFilter
    {
        public StudByFaceSelectionFilter(ISelectionFilter referenceFilter) : base(new FrameHostStudSelectionFilter(), referenceFilter)
        {
        }
    }
}
