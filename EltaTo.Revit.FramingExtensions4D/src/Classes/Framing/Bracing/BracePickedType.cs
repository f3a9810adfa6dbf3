namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    /// <summary>
    /// The kind of member a brace was picked on.
    /// </summary>
    public enum BracePickedType
    {
        Horizontal,
        Vertical,
        VerticalPlate
    }
}
