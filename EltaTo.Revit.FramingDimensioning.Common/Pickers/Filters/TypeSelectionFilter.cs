using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace EltaTo.Revit.FramingDimensioning.Common.Pickers.Filters
{
    /// <summary>
    /// Lets a pick select only elements of the class T (or derived from it).
    /// </summary>
    public class TypeSelectionFilter<T> : ISelectionFilter where T : Element
    {
        public bool AllowElement(Element elem)
        {
            return elem is T;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
