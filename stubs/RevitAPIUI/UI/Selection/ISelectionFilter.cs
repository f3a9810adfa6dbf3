// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.Selection.ISelectionFilter, decides what a pick may select.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);

        bool AllowReference(Reference reference, XYZ position);
    }
}
