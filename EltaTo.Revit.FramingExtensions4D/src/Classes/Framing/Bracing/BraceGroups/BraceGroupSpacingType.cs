namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>
    /// How the braces of a brace group are spread along the frame.
    /// </summary>
    public enum BraceGroupSpacingType
    {
        FixedSpacing,
        MaximalSpacing,
        FixedNumber,
        FixedNumberCalculatedSpacing,
        FixedAngle
    }
}
