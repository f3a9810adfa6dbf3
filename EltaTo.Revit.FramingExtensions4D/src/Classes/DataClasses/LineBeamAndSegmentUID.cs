using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A beam of a frame named by the segment it belongs to: the segment's UID, the beam's slot in
    /// the segment and its kind are kept; the line and the beam itself are read again from the
    /// model when asked, so they follow the beam after the frame is rebuilt.
    /// </summary>
    public partial class LineBeamAndSegmentUID
    {
        public LineBeamAndSegmentUID()
        {
        }

        public LineBeamAndSegmentUID(Line segmentLine, string segmentUid, FamilyInstance segmentBeam, StudType typeOfStud = StudType.INVALID)
        {
            SegmentLine = segmentLine;
            SegmentUID = segmentUid;
            SegmentBeam = segmentBeam;
            SegmentBeamUID = segmentBeam?.UniqueId;
            TypeOfStud = typeOfStud;
        }

        public LineBeamAndSegmentUID(Line segmentLine, VerticalFrameSegment segment, FamilyInstance segmentBeam, StudType typeOfStud = StudType.INVALID)
            : this(segmentLine, segment?.UID, segmentBeam, typeOfStud)
        {
            VerticalSegment = segment;
        }

        public string SegmentUID { get; set; }

        public string SegmentBeamUID { get; set; }

        /// <summary>
        /// The beam's slot among the segment's beams, counted from 0.
        /// </summary>
        public string BeamIndexInSegment { get; set; }

        public StudType TypeOfStud { get; set; }

        [XmlIgnore]
        public Line SegmentLine { get; set; }

        [XmlIgnore]
        public FamilyInstance SegmentBeam { get; set; }

        [XmlIgnore]
        public VerticalFrameSegment VerticalSegment { get; set; }

        /// <summary>
        /// Finds the beam again in the frame (the segment's beam in the kept slot, else the beam
        /// by its UID) and takes its UID and location line. Returns null, and keeps what was known,
        /// when the beam is gone. Without searchFrameSegments the frame's segments are not looked
        /// through for the segment: only the segment kept here and the beam's UID are used.
        /// </summary>
        public FamilyInstance GetSegmentBeamAndRefreshInfo(Document doc, TotalFrame frame, bool searchFrameSegments = true)
        {
            VerticalFrameSegment segment = VerticalSegment ?? (string.IsNullOrEmpty(SegmentUID) || !searchFrameSegments ? null : frame?.FindAnySegmentByBeamUid(SegmentUID));
            FamilyInstance beam = null;

            if (segment != null && int.TryParse(BeamIndexInSegment, out int index))
            {
                var framingBeams = segment.ProfileCurve?.FramingBeamsMngr?.FramingBeams;
                if (framingBeams != null && index >= 0 && index < framingBeams.Count)
                {
                    beam = framingBeams[index]?.GetBeam(doc) as FamilyInstance;
                }
            }

            if (beam == null && !string.IsNullOrEmpty(SegmentBeamUID))
            {
                beam = doc.GetElement(SegmentBeamUID) as FamilyInstance;
            }

            if (beam != null)
            {
                SegmentBeam = beam;
                SegmentBeamUID = beam.UniqueId;
                SegmentLine = (beam.Location as LocationCurve)?.Curve as Line ?? SegmentLine;
            }

            return beam;
        }
    }
}
