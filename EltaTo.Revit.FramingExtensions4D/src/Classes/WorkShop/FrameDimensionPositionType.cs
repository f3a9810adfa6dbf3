namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The side of the frame a dimension line is placed on in a workshop view.
    /// </summary>
    public enum FrameDimensionPositionType
    {
        Left,
        Right,
        Top,
        Bottom
    }
}
