namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The limits of a nogging row: where it may be placed, the span of an opening it is placed
    /// through (0 for no bound), and whether joined openings are taken as one span.
    /// </summary>
    public class NoggingLimits
    {
        public NoggingPlacementLimits PlacementLimits { get; set; } = NoggingPlacementLimits.PlaceAnywhere;

        public double MinimalLength { get; set; }

        public double MaximalLength { get; set; }

        public bool JoinOpenings { get; set; }

        /// <summary>
        /// Whether a span of this width between the sides of an opening takes noggings.
        /// </summary>
        public bool AllowLength(double length)
        {
            return (MinimalLength <= 0 || length >= MinimalLength) &&
                   (MaximalLength <= 0 || length <= MaximalLength);
        }

        /// <summary>
        /// Joined openings count as one span only for rows placed through openings.
        /// </summary>
        public bool IsJoinOpeningsEnabled()
        {
            return JoinOpenings && PlacementLimits.AllowsOnlyOnSomeKindOfOpening();
        }
    }
}
