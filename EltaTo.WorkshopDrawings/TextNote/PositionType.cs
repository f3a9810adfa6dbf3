namespace EltaTo.WorkshopDrawings.TextNote
{
    /// <summary>
    /// The side of an element a dimension line or text note is placed on.
    /// </summary>
    public enum PositionType
    {
        SideCenterLeft,
        SideCenterRight,
        SideCenterTotal,
        SideTop,
        SideBottom,
        SideCenterLeftToFront,
        SideCenterRightToFront
    }
}
