namespace EltaTo.WorkshopDrawings.Features.TextNoteFormula
{
    /// <summary>
    /// The dimensions a dimension mark can be made of: the bottom length, the vertical size and the
    /// depth.
    /// </summary>
    public enum DimensionMarkMajorItemType
    {
        BOTTOM,
        VERTIC,
        DEPTH
    }
}
