namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    /// <summary>
    /// Where a vertical dimension line is placed relative to the measured element.
    /// ByElement leaves the side to each measured element.
    /// </summary>
    public enum HorizontalDirection
    {
        Left,
        Right,
        ByElement
    }
}
