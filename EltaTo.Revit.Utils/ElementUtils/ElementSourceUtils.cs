using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.Utils.ElementUtils
{
    /// <summary>
    /// Elements found around a source element.
    /// </summary>
    public static class ElementSourceUtils
    {
        /// <summary>
        /// The placed elements of the source's document whose bounding boxes meet the source's
        /// bounding box, without the source itself when excludeSource is set. Empty when the
        /// source has no bounding box.
        /// </summary>
        public static List<Element> GetElementsByBoundingBoxXYZ(Element source, bool excludeSource)
        {
            BoundingBoxXYZ box = source.get_BoundingBox(null);
            if (box == null)
            {
                return new List<Element>();
            }
            Outline outline = new Outline(box.Transform.OfPoint(box.Min), box.Transform.OfPoint(box.Max));
            return new FilteredElementCollector(source.Document)
                .WhereElementIsNotElementType()
                .WherePasses(new BoundingBoxIntersectsFilter(outline))
                .Where(e => !(excludeSource && e.Id == source.Id))
                .ToList();
        }
    }
}
