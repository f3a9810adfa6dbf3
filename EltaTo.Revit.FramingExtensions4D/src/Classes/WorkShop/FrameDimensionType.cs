namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The frame dimensions of a workshop view: the studs, the additional studs, and the horizontal and
    /// vertical overall dimensions.
    /// </summary>
    public enum FrameDimensionType
    {
        Studs,
        AdditionalStuds,
        Horizontal,
        Vertical
    }
}
