namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// How much of the sheathing is nailed in the CNC export: the complete nailing.
    /// </summary>
    public enum SheatNailingType
    {
        Complete
    }
}
