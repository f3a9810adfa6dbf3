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
    }
}
