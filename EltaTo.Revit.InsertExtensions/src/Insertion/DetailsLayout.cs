using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Insertion
{
    /// <summary>
    /// The points laid out for details along one layout line.
    /// </summary>
    public class DetailsLayout
    {
        public DetailsLayout(Line layoutLine, IEnumerable<XYZ> points)
        {
            LayoutLine = layoutLine;
            Points = points.ToList();
        }

        public Line LayoutLine { get; }

        public IReadOnlyList<XYZ> Points { get; }
    }
}
