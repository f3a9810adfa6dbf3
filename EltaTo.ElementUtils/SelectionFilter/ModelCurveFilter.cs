using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace EltaTo.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Lets the user pick model lines only.
    /// </summary>
    public class ModelCurveFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            return element is ModelCurve;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
