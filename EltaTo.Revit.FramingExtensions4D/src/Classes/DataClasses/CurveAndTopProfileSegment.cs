using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A curve of the top of a frame's outline: the top profile segment (or top cover plate) it
    /// lies on, the beam it was taken from and how the beam's ends are lengthened.
    /// </summary>
    public class CurveAndTopProfileSegment : CurveAndSegmentBase
    {
        public CurveAndTopProfileSegment(Curve curve, ProfileSegment segment, Element element, EndLengthen relativeLength)
            : base(curve, element)
        {
            Seg = segment;
            RelativeLength = relativeLength;
        }

        public ProfileSegment Seg { get; set; }

        public EndLengthen RelativeLength { get; set; }
    }
}
