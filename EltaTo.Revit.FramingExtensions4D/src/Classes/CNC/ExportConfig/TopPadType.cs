namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// How the top pads of a frame are written to the CNC export; a new configuration keeps the first
    /// kind.
    /// </summary>
    public enum TopPadType
    {
        AsPad
    }
}
