using Autodesk.Revit.DB;
using EltaTo.SplitExtentions.Persistance.Schemas;
using System.Xml.Serialization;

namespace EltaTo.SplitExtentions.Models
{
    /// <summary>
    /// The layout data a split line carries: which host it was laid out for and the element it was
    /// saved on. Saved as XML in the element's layout curve entity.
    /// </summary>
    public class LayoutCurve
    {
        /// <summary>
        /// UniqueId of the element the data was saved on.
        /// </summary>
        public string UID { get; set; }

        /// <summary>
        /// Guid of the host the curve was laid out for.
        /// </summary>
        public string HostGuid { get; set; }

        /// <summary>
        /// The element the data was read from; set after reading, never saved.
        /// </summary>
        [XmlIgnore]
        public Element ModelCurve { get; set; }

        /// <summary>
        /// Reads the layout data that the schema keeps on the element, or null when there is none.
        /// </summary>
        public static LayoutCurve GetLayoutCurveInfoFromElement(Element element, LayoutCurvePersistanceSchema layoutCurveSchema)
        {
            return layoutCurveSchema?.GetLayoutCurveInfoFromElement(element);
        }
    }
}
