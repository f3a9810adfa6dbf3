namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Which segment of a frame a curve belongs to: the segment's profile curve (with its beams),
    /// its id and its mark.
    /// </summary>
    public class SegmentInfo
    {
        public SegmentInfo(ProfileCurve profileCurve, string uid, string tag)
        {
            ProfileCurve = profileCurve;
            UID = uid;
            Tag = tag;
        }

        public SegmentInfo(VerticalFrameSegment segment, string tag)
            : this(segment?.ProfileCurve, segment?.UID, tag)
        {
        }

        public ProfileCurve ProfileCurve { get; set; }

        public string UID { get; set; }

        public string Tag { get; set; }
    }
}
