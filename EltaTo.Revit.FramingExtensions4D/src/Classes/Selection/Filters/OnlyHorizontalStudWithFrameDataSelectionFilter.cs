using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Accepts the horizontal members of any frame of the given document, as their frames store
    /// them.
    /// </summary>
    public class OnlyHorizontalStudWithFrameDataSelectionFilter : OnlyHorizontalFrameElementSelectionFilter
    {
        private readonly Document _doc;

        public OnlyHorizontalStudWithFrameDataSelectionFilter(Document doc)
        {
            _doc = doc;
        }

        public override bool AllowElement(Element elem)
        {
            return elem != null && (_doc == null || elem.Document == _doc) && base.AllowElement(elem);
        }
    }
}
