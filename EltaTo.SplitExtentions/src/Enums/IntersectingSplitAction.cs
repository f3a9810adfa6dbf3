namespace EltaTo.SplitExtentions.Enums
{
    /// <summary>
    /// What is done with an element that a split line crosses.
    /// </summary>
    public enum IntersectingSplitAction
    {
        DoNothing,
        MoveAndCreate,
    }
}
