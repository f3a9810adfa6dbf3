namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The membrane nailing lines whose offsets are set: from the top edge and at the vertical edges;
    /// the number is the row position shown in the grid.
    /// </summary>
    public enum MembraneNailingOffsetType
    {
        FromTopEdge_Nr1,
        VerticalEdge_Nr2
    }
}
