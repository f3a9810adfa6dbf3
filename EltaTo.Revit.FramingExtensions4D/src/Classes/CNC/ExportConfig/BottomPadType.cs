namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// How the bottom pads of a frame are written to the CNC export; a new configuration keeps the
    /// first kind.
    /// </summary>
    public enum BottomPadType
    {
        AsPad
    }
}
