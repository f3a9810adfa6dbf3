namespace EltaTo.Revit.FramingExtensions4D.Classes.SplitGeometry
{
    /// <summary>
    /// The direction in which horizontal sheathing boards are placed; the part configuration
    /// stores it with the layout: up from the bottom of the frame, or down from its top.
    /// </summary>
    public enum HorizontalSheathingDirection
    {
        FromBottom,
        FromTop
    }
}
