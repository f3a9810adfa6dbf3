namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace
{
    /// <summary>
    /// Where a brace is placed in the depth of the frame.
    /// </summary>
    public enum BraceAddPossiton
    {
        Unknown,
        ToCenter,
        ToCenterSided,
        ToExternalSide,
        ToInternalSide
    }
}
