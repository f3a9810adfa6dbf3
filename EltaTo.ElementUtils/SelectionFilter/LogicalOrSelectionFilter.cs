using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace EltaTo.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Allows an element or a reference that any of the filters allows; the filters are asked in
    /// their order and the first that allows stops.
    /// </summary>
    public class LogicalOrSelectionFilter : ISelectionFilter
    {
        private readonly List<ISelectionFilter> _filters;

        public LogicalOrSelectionFilter(params ISelectionFilter[] filters)
        {
            _filters = filters?.Where(x => x != null).ToList() ?? new List<ISelectionFilter>();
        }

        public bool AllowElement(Element elem)
        {
            return _filters.Any(x => x.AllowElement(elem));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _filters.Any(x => x.AllowReference(reference, position));
        }
    }
}
