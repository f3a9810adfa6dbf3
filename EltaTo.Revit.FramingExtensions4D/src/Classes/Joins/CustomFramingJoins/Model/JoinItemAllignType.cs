namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// How an item of a custom join is aligned to its neighbours or to the core of the joined layer.
    /// </summary>
    public enum JoinItemAllignType
    {
        None,
        AttachToPrevious,
        AttachToNext,
        JoinWithPrevious,
        JoinCoreInside,
        JoinWithCoreOutside
    }
}
