using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// The dimension types of a document.
    /// </summary>
    public static class DimensionUtils
    {
        /// <summary>
        /// The types of linear dimensions in the document.
        /// </summary>
        public static List<DimensionType> GetLinearDimensionTypesInProject(Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(DimensionType)).Cast<DimensionType>()
                .Where(x => x.StyleType == DimensionStyleType.Linear).ToList();
        }
    }
}
