namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// How far the framing (or sheathing) of an opening stays off its four sides.
    /// </summary>
    public class OpeningOffsets
    {
        public OpeningOffsets()
        {
        }

        /// <summary>
        /// A copy of the offsets given; all zero when none are given.
        /// </summary>
        public OpeningOffsets(OpeningOffsets copyFrom)
        {
            if (copyFrom == null)
            {
                return;
            }
            TopOffset = copyFrom.TopOffset;
            BottomOffset = copyFrom.BottomOffset;
            LeftOffset = copyFrom.LeftOffset;
            RightOffset = copyFrom.RightOffset;
        }

        public double TopOffset { get; set; }

        public double BottomOffset { get; set; }

        public double LeftOffset { get; set; }

        public double RightOffset { get; set; }
    }
}
