using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A curve of a sill or of a sill frame of an opening: the segment it lies on and the beam it
    /// was taken from.
    /// </summary>
    public class CurveAndFrameOpeningSegment : CurveAndSegmentBase
    {
        public CurveAndFrameOpeningSegment(Curve curve, VerticalFrameSegment segment, Element element)
            : base(curve, element)
        {
            Seg = segment;
        }

        public VerticalFrameSegment Seg { get; set; }
    }
}
