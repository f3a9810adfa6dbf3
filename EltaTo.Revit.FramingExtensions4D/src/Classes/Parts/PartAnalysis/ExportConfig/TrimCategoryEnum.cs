namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.ExportConfig
{
    /// <summary>
    /// Which curves of a sheathing part's outline are trimmed: its bottom, top, left or right edge, its inner loops, inner side loops, round loops or the curves inside the part.
    /// </summary>
    public enum TrimCategoryEnum
    {
        Bottom,
        Top,
        Left,
        Right,
        InnerLoop,
        InnerSideLoop,
        RoundLoop,
        InternalPartCurves
    }
}
