namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate
{
    /// <summary>
    /// What a partial update of an assembly redoes: its dimensions and tags, and the positions on the
    /// sheet of its views, schedules, legends, text notes, detail lines, annotations and secondary
    /// title blocks.
    /// </summary>
    public enum DisplayNameKey
    {
        Dimensions,
        Tags,
        Views,
        Schedules,
        Legends,
        TextNotes,
        DetailLines,
        Annotations,
        SecondaryTitleBlocks
    }
}
