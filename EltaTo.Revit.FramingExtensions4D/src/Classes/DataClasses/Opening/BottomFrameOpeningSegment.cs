namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The segment along the bottom of an opening that its sill is laid on.
    /// </summary>
    public class BottomFrameOpeningSegment : FrameOpeningSegment
    {
    }
}
