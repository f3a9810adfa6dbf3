namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate
{
    /// <summary>
    /// How the section views of an assembly are turned in their plane: not at all, or a quarter turn
    /// either way. While a whole configuration turns its views, its items keep None.
    /// </summary>
    public enum ViewSectionRotation
    {
        None,
        Clockwise,
        CounterClockwise
    }
}
