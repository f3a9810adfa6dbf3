namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// How the nails of a sheathing nailing line are laid out; a new configuration keeps the first
    /// layout.
    /// </summary>
    public enum SheatNailingLayoutType
    {
        BySpacing
    }
}
