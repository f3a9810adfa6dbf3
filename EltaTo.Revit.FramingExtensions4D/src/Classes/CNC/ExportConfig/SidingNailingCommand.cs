namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The machine command the siding nails are written with: both nailing commands, or FST or NPA
    /// alone; the list offered keeps this order.
    /// </summary>
    public enum SidingNailingCommand
    {
        Both,
        FST,
        NPA
    }
}
