/*
 * Selection filter that combines other filters with AND for pick operations.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace EltaTo.Revit.FramingDimensioning.Common.Pickers.Filters
{
    /// <summary>
    /// Lets a pick select what every one of its filters allows.
    /// </summary>
    public class ComposedByAndSelectionFilter : ISelectionFilter
    {
        private readonly List<ISelectionFilter> _filters;

        public ComposedByAndSelectionFilter(IEnumerable<ISelectionFilter> filters)
        {
            // Copied once into a list. All stops at the first filter that refuses, and with no
            // filters every element and reference is allowed.
            _filters = filters.ToList();
        }

        public bool AllowElement(Element elem)
        {
            return _filters.All(f => f.AllowElement(elem));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _filters.All(f => f.AllowReference(reference, position));
        }
    }
}
