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

        /// <summary>
        /// The distance at which dimension lines of the type snap to each other, in paper feet (to
        /// be scaled by the view); 0 when the type has no such setting.
        /// </summary>
        public static double GetDimensionSnapDistance(DimensionType dimensionType)
        {
            return dimensionType?.get_Parameter(BuiltInParameter.DIM_STYLE_DIM_LINE_SNAP_DIST)?.AsDouble() ?? 0;
        }
    }
}
