namespace EltaTo.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// How noggings bridge the studs of a bay: not at all, short pieces between each two studs, or
    /// long pieces over several studs.
    /// </summary>
    public enum NoggingBridgingMode
    {
        None,
        Short,
        Long
    }
}
