namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The nailer layers whose positions are marked on the frame; the number is the row position shown
    /// in the grid.
    /// </summary>
    public enum MarkingLayerType
    {
        VerticalNailers_Nr1,
        HorizontalNailers_Nr2
    }
}
