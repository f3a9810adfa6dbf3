namespace EltaTo.SplitExtentions.Enums
{
    /// <summary>
    /// How a panel is split around a door.
    /// </summary>
    public enum AroundDoorSplitType
    {
    }
}
