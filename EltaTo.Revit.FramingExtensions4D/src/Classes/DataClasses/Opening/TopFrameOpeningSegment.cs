namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The segment along the top of an opening that its header is laid on.
    /// </summary>
    public class TopFrameOpeningSegment : FrameOpeningSegment
    {
    }
}
