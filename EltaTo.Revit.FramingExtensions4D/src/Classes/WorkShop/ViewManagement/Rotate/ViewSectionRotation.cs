namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate
{
    /// <summary>
    /// How the section views of an assembly are turned in their plane: not at all, a quarter turn
    /// either way or a half turn. While a whole configuration turns its views, its items keep
    /// None. MinusRotate180, the half turn the other way that older settings hold, is read as
    /// Rotate180.
    /// </summary>
    public enum ViewSectionRotation
    {
        None,
        Clockwise,
        CounterClockwise,
        Rotate180,
        MinusRotate180
    }
}
