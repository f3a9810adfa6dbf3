namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Where the saw is placed against a siding trimming cut; a new configuration keeps the first
    /// placement.
    /// </summary>
    public enum SawPlacement
    {
        OnCutLine
    }
}
