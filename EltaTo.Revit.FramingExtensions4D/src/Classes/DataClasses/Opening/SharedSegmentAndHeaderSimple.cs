using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// A header laid along a piece of the top edge of openings, with the settings it is laid by
    /// and the openings that share the piece.
    /// </summary>
    public class SharedSegmentAndHeaderSimple
    {
        public SharedSegmentAndHeaderSimple()
        {
        }

        public SharedSegmentAndHeaderSimple(Document doc, TotalFrame frame)
        {
            Document = doc;
            Frame = frame;
        }

        public SharedOpeningSegmentInfo SharedSegment { get; set; } = new SharedOpeningSegmentInfo();

        public OpeningHeader Header { get; set; } = new OpeningHeader();

        public SharedHeaderSettings HeaderSettings { get; set; } = new SharedHeaderSettings();

        /// <summary>
        /// The model the header's members stand in; the running document when not given.
        /// </summary>
        [XmlIgnore]
        public Document Document { get; set; }

        [XmlIgnore]
        public TotalFrame Frame { get; set; }

        /// <summary>
        /// True when a custom connection lays the header out.
        /// </summary>
        public bool IsCustom()
        {
            return HeaderSettings?.HeaderType == OpeningHeaderType.CustomHeaderType;
        }

        public bool ContainsSegmentByOpeningUid(string openingUid)
        {
            return SharedSegment?.IsSharedBy(openingUid) == true;
        }

        /// <summary>
        /// How high the header's members stand over the edge, across the header.
        /// </summary>
        public double GetHeaderHeight()
        {
            var segment = Header?.TopSegment;
            return segment?.GetBeamsExtent(Document ?? GLOBAL_SETTINGS.DocumentStatic,
                segment.GetStackVector(Frame?.CommonWallFrameInfo?.FrameV?.Normal ?? XYZ.BasisY, true)) ?? 0;
        }
    }
}
