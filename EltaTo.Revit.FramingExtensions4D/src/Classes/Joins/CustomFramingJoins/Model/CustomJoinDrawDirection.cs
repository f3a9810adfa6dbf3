namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// The direction in which the items of a custom join are drawn in its preview.
    /// </summary>
    public enum CustomJoinDrawDirection
    {
        LeftToRight,
        RightToLeft
    }
}
