using System;

namespace EltaTo.WorkshopDrawings.TextNote
{
    /// <summary>
    /// The side of an element a dimension line or text note is placed on. The sides are flags:
    /// joined dimension groups and the cut sorter combine several of them in one value, and None
    /// stands for no side.
    /// </summary>
    [Flags]
    public enum PositionType
    {
        None = 0,
        SideCenterLeft = 1,
        SideCenterRight = 2,
        SideCenterTotal = 4,
        SideTop = 8,
        SideBottom = 16,
        SideCenterLeftToFront = 32,
        SideCenterRightToFront = 64
    }
}
