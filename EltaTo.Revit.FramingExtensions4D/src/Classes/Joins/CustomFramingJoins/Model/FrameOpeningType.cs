namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// Whether a custom join is made for a standard (joined) opening or for an opening left unjoined, where fewer trimmer positions are allowed.
    /// </summary>
    public enum FrameOpeningType
    {
        StandardOpening,
        UnJoined
    }
}
