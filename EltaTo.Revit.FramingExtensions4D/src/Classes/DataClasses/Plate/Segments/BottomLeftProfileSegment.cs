using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments
{
    /// <summary>
    /// A bottom profile segment of the left part of a profile (the segments an opening's header
    /// or sill is laid along), by its number from the left end.
    /// </summary>
    public class BottomLeftProfileSegment : BottomProfileSegment
    {
        public BottomLeftProfileSegment(Curve curve, int number, Frame.FrameSide side) : base(curve, number, side)
        {
        }
    }
}
