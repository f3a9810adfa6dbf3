namespace EltaTo.Revit.FramingExtensions4D.Classes.SplitGeometry
{
    /// <summary>
    /// The direction in which horizontal sheathing boards are placed; the part configuration
    /// stores it with the layout.
    /// </summary>
    public enum HorizontalSheathingDirection
    {
    }
}
