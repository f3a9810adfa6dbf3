namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    /// <summary>
    /// How an end of a member of a custom join is extended; None leaves it as placed.
    /// </summary>
    public enum ExtendEndType
    {
        None
    }
}
