namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// Where the noggings of a row may be placed: anywhere, everywhere but through openings, only
    /// through openings, or only through openings of one category (doors, windows, other
    /// openings). None and All are the siding rows' choices of no limit and of filling every
    /// field.
    /// </summary>
    public enum NoggingPlacementLimits
    {
        PlaceAnywhere,
        SkipOpenings,
        OnlyOpenings,
        OnlyDoorsCat,
        OnlyWindowsCat,
        OnlyOpeningsCat,
        None,
        All
    }
}
