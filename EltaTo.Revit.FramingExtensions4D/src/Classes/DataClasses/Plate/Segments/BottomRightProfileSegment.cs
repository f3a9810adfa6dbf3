namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments
{
    /// <summary>
    /// A segment of the bottom profile's right-hand group, laid from the frame's right end.
    /// </summary>
    public class BottomRightProfileSegment : BottomProfileSegment
    {
    }
}
