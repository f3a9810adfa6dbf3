using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A curve of the bottom of a frame's outline: the bottom profile segment (or bottom pad) it
    /// lies on, the beam it was taken from and how the beam's ends are lengthened.
    /// </summary>
    public class CurveAndBottomProfileSegment : CurveAndSegmentBase
    {
        public CurveAndBottomProfileSegment(Curve curve, ProfileSegment segment, Element element, EndLengthen relativeLength)
            : base(curve, element)
        {
            Seg = segment;
            RelativeLength = relativeLength;
        }

        public ProfileSegment Seg { get; set; }

        public EndLengthen RelativeLength { get; set; }
    }
}
