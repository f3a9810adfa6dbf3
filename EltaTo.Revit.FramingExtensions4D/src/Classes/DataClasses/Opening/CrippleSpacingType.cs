namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// How the cripple studs above or below an opening are placed (see
    /// CriplePlacemendDataCalculationStrategyFactory for the strategy of each).
    /// </summary>
    public enum CrippleSpacingType
    {
        Centered,
        FromStart,
        FromEnd,
        OffsetFromStart,
        MaxSpacing,
        CenteredMaxSpacing,
        CenteredCripple
    }
}
