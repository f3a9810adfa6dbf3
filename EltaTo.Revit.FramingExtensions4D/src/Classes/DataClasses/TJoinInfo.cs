using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// One T joint in a frame: the wall that meets the frame there, the members framed at the
    /// joint (its centre segment), the join type and the connection it is framed with, and the
    /// layer gap when a gap in the layer acts as the joint.
    /// </summary>
    public class TJoinInfo
    {
        /// <summary>
        /// Unique id of the wall that meets the frame at this joint.
        /// </summary>
        public string ConnectorWallUID { get; set; }

        public VerticalFrameSegment CenterSegment { get; set; }

        public TJoinType JoinType { get; set; }

        public RotatableConnectionBase ConnectionConfig { get; set; }

        public SegmentSplitInfo LayerGap { get; set; }

        /// <summary>
        /// The wall meeting the frame, or null when it is no longer in the document.
        /// </summary>
        public Wall GetConnectorWall(Document doc)
        {
            if (doc == null || string.IsNullOrWhiteSpace(ConnectorWallUID))
            {
                return null;
            }

            return doc.GetElement(ConnectorWallUID) as Wall;
        }
    }
}
