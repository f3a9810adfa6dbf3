namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    /// <summary>
    /// Where the sort mark configurations of a numbering setup are read from: the user's sort mark
    /// folder, or a folder the user picked (the link's first item).
    /// </summary>
    public enum SortMarkConfigurationsLocation
    {
        UserSortMarkFolder,
        CustomFolder
    }
}
