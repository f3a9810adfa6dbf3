namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Where the sheathing nailing lines of the CNC export come from; a new configuration keeps the
    /// first source.
    /// </summary>
    public enum NailingLinesSource
    {
        FromConfiguration
    }
}
