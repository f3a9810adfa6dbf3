/*
 * Pairs a caller-supplied reference filter with the nogging-to-align element filter from
 * MultiHostAllignService, which is fetched once when the instance is built.
 */
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements
{
    public class NoggingByFaceSelectionFilter : ElementAndReferenceSelectionFilter
    {
        public NoggingByFaceSelectionFilter(ISelectionFilter referenceFilter) : base(
            MultiHostAllignService.GetNoggingToAlignSelectionFilter(), referenceFilter)
        {

        }
    }
}
