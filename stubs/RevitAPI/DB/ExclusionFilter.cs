// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ExclusionFilter, passes every element but the excluded ids.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ExclusionFilter : ElementQuickFilter
    {
        private readonly HashSet<ElementId> _ids;

        public ExclusionFilter(ICollection<ElementId> idsToExclude)
        {
            _ids = new HashSet<ElementId>(idsToExclude);
        }

        internal override bool Matches(Element element) => !_ids.Contains(element.Id);
    }
}
