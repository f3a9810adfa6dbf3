namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Offsets of a frame or an opening from the edges of the profile it lies in.
    /// </summary>
    public class OffsetInfo
    {
        public double LeftOffset { get; set; }

        public double RightOffset { get; set; }

        public double TopOffset { get; set; }

        public double BottomOffset { get; set; }
    }
}
