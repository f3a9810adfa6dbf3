namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    /// <summary>
    /// Where a horizontal dimension line is placed relative to the measured element.
    /// ByElement leaves the side to each measured element.
    /// </summary>
    public enum VerticalDirection
    {
        Top,
        Bottom,
        ByElement
    }
}
