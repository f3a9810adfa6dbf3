using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments
{
    /// <summary>
    /// A segment of the bottom profile that the bottom plates (or the bottom pads) are laid on;
    /// the framing steps tell it from a top segment by its kind.
    /// </summary>
    public class BottomProfileSegment : ProfileSegment
    {
        public BottomProfileSegment()
        {
        }

        public BottomProfileSegment(Curve curve, int number, Frame.FrameSide side) : base(curve, number, side)
        {
        }

        /// <summary>
        /// Marks the segment that the plates running uncut through the openings are laid on.
        /// </summary>
        public bool PlaceUncutSegment { get; set; }
    }
}
