using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Collectors of the document's elements by where they stand.
    /// </summary>
    public static class FilteredElementCollectorUtils
    {
        /// <summary>
        /// The placed elements whose bounding box holds the point.
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByPointContains(Document document, XYZ point)
        {
            return new FilteredElementCollector(document).WhereElementIsNotElementType().WherePasses(new BoundingBoxContainsPointFilter(point));
        }

        /// <summary>
        /// The elements that pass the filter: placed ones only, unless element types are asked for.
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByElementFilter(Document document, ElementFilter filter, bool includeElementTypes)
        {
            var collector = new FilteredElementCollector(document);
            if (!includeElementTypes)
            {
                collector = collector.WhereElementIsNotElementType();
            }
            return collector.WherePasses(filter);
        }

        /// <summary>
        /// The other elements whose bounding box meets the element's: placed ones only, unless
        /// element types are asked for.
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByBoundingBoxXYZ(this Element element, bool includeElementTypes = false)
        {
            var box = element.get_BoundingBox(null);
            var filter = new LogicalAndFilter(
                new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max)),
                new ExclusionFilter(new List<ElementId> { element.Id }));
            return GetFilteredElementCollectorByElementFilter(element.Document, filter, includeElementTypes);
        }
    }
}
