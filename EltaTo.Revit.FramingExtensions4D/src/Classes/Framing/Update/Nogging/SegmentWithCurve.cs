namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    /// <summary>
    /// A profile segment with the curve that stands for it.
    /// </summary>
    public class SegmentWithCurve<TSegment, TCurve>
    {
        public SegmentWithCurve(TSegment segment, TCurve curve)
        {
            Segment = segment;
            Curve = curve;
        }

        public TSegment Segment { get; }

        public TCurve Curve { get; }
    }
}
