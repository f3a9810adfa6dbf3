namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    /// <summary>
    /// A step of a numbering setup: the structural framing sorted by id, by wall mark or by assembly
    /// name (retired), or from start to end; the structural connections sorted by mark; the element
    /// positions written for the CNC mark.
    /// </summary>
    public enum SortAndNumberingType
    {
        SortStrFramingById,
        SortStrFramingByWallMark,
        SortStrFramingByAssemblyName,
        SortStrConnectionsByMark,
        WritePossitionForCncMark,
        SortStructuralFramingFromStartToEnd
    }
}
