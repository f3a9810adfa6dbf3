using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A frame outline curve met by a line: the curve, the segment it belongs to, the meeting
    /// point, the element the curve was taken from and the opening (or joined opening) it bounds.
    /// </summary>
    public class CurveAndSegmentInfo
    {
        public CurveAndSegmentInfo(CurveAndSegmentBase curveAndSegment, SegmentInfo segmentInfo, XYZ intersection, Element element,
            string openingUid, string joinedOpeningUid)
        {
            CurveAndSegment = curveAndSegment;
            SegmentInfo = segmentInfo;
            Intersection = intersection;
            Element = element;
            OpeningUid = openingUid;
            JoinedOpeningUid = joinedOpeningUid;
        }

        public CurveAndSegmentBase CurveAndSegment { get; }

        public SegmentInfo SegmentInfo { get; }

        public XYZ Intersection { get; }

        public Element Element { get; }

        public string OpeningUid { get; }

        public string JoinedOpeningUid { get; }
    }
}
