namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The sheathing edges that the CNC trims; the number is the row position shown in the grid.
    /// </summary>
    public enum SheetingTrimmingType
    {
        OpeningEdges_Nr1,
        SheetingEnds_Nr2,
        SheetingSides_Nr3,
        SheetingHoles_Nr4,
        SheetingHoles_Nr5,
        InternalSheatingEdges_Nr6
    }
}
