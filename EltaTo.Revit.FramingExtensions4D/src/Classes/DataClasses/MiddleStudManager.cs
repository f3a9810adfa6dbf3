namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The middle stud of a frame, placed under the ridge where the configuration asks for one.
    /// </summary>
    public class MiddleStudManager
    {
        public VerticalFrameSegment Segment { get; set; }
    }
}
