namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Whether a wall carries load: the opening configuration ranges keep one list of ranges for
    /// each kind (see OpeningConfigurationRanges).
    /// </summary>
    public enum BearingType
    {
        Bearing,
        NonBearing
    }
}
