namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// The size of the marking text the CNC writes on a member.
    /// </summary>
    public enum FontSizeEnumerationType
    {
        Small,
        Medium,
        Large
    }
}
