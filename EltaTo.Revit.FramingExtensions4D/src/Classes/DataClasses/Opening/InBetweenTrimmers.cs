namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The trimmers between two neighbouring openings of a joined opening: those against the left
    /// opening, those in the middle, those against the right opening and the centre ones turned
    /// across the frame, named by the join between the two openings, and the width of the gap
    /// between them.
    /// </summary>
    public class InBetweenTrimmers
    {
        public string Uid { get; set; }

        /// <summary>
        /// The distance between the two openings the trimmers fill.
        /// </summary>
        public double GapWidth { get; set; }

        public MainTrimmerStudManager Left { get; set; }

        public MainTrimmerStudManager Middle { get; set; }

        public MainTrimmerStudManager Right { get; set; }

        public MainTrimmerStudManager RotatedCenter { get; set; }
    }
}
