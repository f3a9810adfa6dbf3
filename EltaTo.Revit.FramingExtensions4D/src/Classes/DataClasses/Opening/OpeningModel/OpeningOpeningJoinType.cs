namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel
{
    /// <summary>
    /// The kinds of the two openings of a joined opening; Invalid where no joined opening
    /// configuration applies.
    /// </summary>
    public enum OpeningOpeningJoinType
    {
        Invalid,
        WindowToWindow,
        DoorToWindow
    }
}
