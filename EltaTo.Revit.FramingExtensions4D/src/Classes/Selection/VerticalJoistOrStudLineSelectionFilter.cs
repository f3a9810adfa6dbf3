using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Accepts the vertical studs or joists of frames (cripple studs included) that stand along a
    /// straight line in the given document.
    /// </summary>
    public class VerticalJoistOrStudLineSelectionFilter : OnlyVerticalStudOrJoistSelectionFilter
    {
        private readonly Document _doc;

        public VerticalJoistOrStudLineSelectionFilter(Document doc)
        {
            _doc = doc;
        }

        public override bool AllowElement(Element elem)
        {
            return elem != null && (_doc == null || elem.Document == _doc)
                && LocationUtils.IsElementLineBased(elem) && base.AllowElement(elem);
        }
    }
}
