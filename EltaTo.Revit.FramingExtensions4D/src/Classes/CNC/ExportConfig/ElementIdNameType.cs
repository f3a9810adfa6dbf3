namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Which value names an element of a layer in the CNC export: none, its CNC mark, its framing
    /// member sort mark or its material name.
    /// </summary>
    public enum ElementIdNameType
    {
        None,
        CNCMark,
        FMSortMark,
        MaterialName
    }
}
