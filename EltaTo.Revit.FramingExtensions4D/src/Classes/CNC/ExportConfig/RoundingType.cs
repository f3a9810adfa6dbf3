namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// How the nail spacing of a nailing line is rounded; a new configuration keeps the first kind.
    /// </summary>
    public enum RoundingType
    {
        None
    }
}
