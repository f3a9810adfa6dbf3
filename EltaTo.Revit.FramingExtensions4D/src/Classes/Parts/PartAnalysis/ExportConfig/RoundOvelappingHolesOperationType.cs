namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.ExportConfig
{
    /// <summary>
    /// The machine operation that cuts round holes in a sheathing part in the CNC export.
    /// </summary>
    public enum RoundOvelappingHolesOperationType
    {
        MP
    }
}
