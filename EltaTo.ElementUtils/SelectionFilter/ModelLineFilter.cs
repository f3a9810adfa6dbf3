using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace EltaTo.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Lets the user pick straight model lines only.
    /// </summary>
    public class ModelLineFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            return element is ModelLine;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
