namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    /// <summary>
    /// Where a hip, valley or ridge beam was placed on its line: one beam in the center, or one of the two beams on its left and right side (BOTH_POSSITION matches either).
    /// </summary>
    public enum HipValleyBeamInsertedPossition
    {
        SingleCenter,
        MultipleLeft,
        MultipleRight,
        BOTH_POSSITION
    }
}
