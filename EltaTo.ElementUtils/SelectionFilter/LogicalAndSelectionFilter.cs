using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace EltaTo.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Allows an element or a reference that every one of the filters allows; the filters are
    /// asked in their order and the first that refuses stops.
    /// </summary>
    public class LogicalAndSelectionFilter : ISelectionFilter
    {
        private readonly List<ISelectionFilter> _filters;

        public LogicalAndSelectionFilter(params ISelectionFilter[] filters)
        {
            _filters = filters?.Where(x => x != null).ToList() ?? new List<ISelectionFilter>();
        }

        public bool AllowElement(Element elem)
        {
            return _filters.All(x => x.AllowElement(elem));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _filters.All(x => x.AllowReference(reference, position));
        }
    }
}
