namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Layer (side) of a wall, floor or roof whose faces are read.
    /// </summary>
    public enum LayerType
    {
        Top,
        Bottom,
        Exterior,
        Interior
    }
}
