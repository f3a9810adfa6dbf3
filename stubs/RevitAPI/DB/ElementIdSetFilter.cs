// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementIdSetFilter, passes the elements of a set of ids.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ElementIdSetFilter : ElementQuickFilter
    {
        private readonly HashSet<ElementId> _ids;

        public ElementIdSetFilter(ICollection<ElementId> ids)
        {
            _ids = new HashSet<ElementId>(ids);
        }

        internal override bool Matches(Element element) => _ids.Contains(element.Id);
    }
}
