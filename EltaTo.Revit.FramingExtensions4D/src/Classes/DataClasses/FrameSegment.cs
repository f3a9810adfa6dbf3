using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A member line of a frame that is neither a stud nor a plate (an additional element laid
    /// where the user asked): a segment like the others, so the frame's searches find its beams.
    /// </summary>
    public class FrameSegment : VerticalFrameSegment
    {
        public FrameSegment()
        {
        }

        public FrameSegment(Curve curve) : base(curve)
        {
        }
    }
}
