using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace EltaTo.ElementUtils.SelectionFilter
{
    /// <summary>
    /// A selection filter that hands each question to the filter its subclass builds in Filter;
    /// with no filter set nothing is allowed.
    /// </summary>
    public class NestedSelectionFilter : ISelectionFilter
    {
        protected ISelectionFilter Filter { get; set; }

        public virtual bool AllowElement(Element element)
        {
            return Filter != null && Filter.AllowElement(element);
        }

        public virtual bool AllowReference(Reference reference, XYZ position)
        {
            return Filter != null && Filter.AllowReference(reference, position);
        }
    }
}
