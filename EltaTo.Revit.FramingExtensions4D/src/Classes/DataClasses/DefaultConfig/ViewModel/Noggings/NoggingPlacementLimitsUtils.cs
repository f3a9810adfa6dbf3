namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public static class NoggingPlacementLimitsUtils
    {
        /// <summary>
        /// Whether the limit lets noggings in only through openings (of any or of one category).
        /// </summary>
        public static bool AllowsOnlyOnSomeKindOfOpening(this NoggingPlacementLimits limits)
        {
            return limits == NoggingPlacementLimits.OnlyOpenings ||
                   limits == NoggingPlacementLimits.OnlyDoorsCat ||
                   limits == NoggingPlacementLimits.OnlyWindowsCat ||
                   limits == NoggingPlacementLimits.OnlyOpeningsCat;
        }
    }
}
