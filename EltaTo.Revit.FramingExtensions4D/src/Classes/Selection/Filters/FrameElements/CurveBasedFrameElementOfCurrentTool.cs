/*
 * Accepts elements for picking only when they pass the frame host's stud filter and are curve
 * based. Picked references are always refused.
 */
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.FrameElements
{
    public class CurveBasedFrameElementOfCurrentTool : ISelectionFilter
    {
        readonly FrameHostStudSelectionFilter _currentToolFrameElement = new FrameHostStudSelectionFilter();
        public bool AllowElement(Element elem)
        {
            // The && short-circuits, so the curve-based test runs only for elements that the stud
            // filter has already accepted.
            return _currentToolFrameElement.AllowElement(elem) && elem.IsElementCurveBased();
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
