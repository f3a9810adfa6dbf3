namespace EltaTo.SplitExtentions.Enums
{
    /// <summary>
    /// Orientation of the split lines on a panel.
    /// </summary>
    public enum SplitDirection
    {
        Vertical,
        Horizontal,
        HorizontalBySlope,
    }
}
