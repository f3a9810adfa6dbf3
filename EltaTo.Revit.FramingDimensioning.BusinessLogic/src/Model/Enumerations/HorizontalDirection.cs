namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    /// <summary>
    /// Where a vertical dimension line is placed relative to the measured element.
    /// ByElement leaves the side to each measured element. Top and Bottom are the sides that the
    /// rule details screen offers for a rule's total dimensions.
    /// </summary>
    public enum HorizontalDirection
    {
        Left,
        Right,
        ByElement,
        Top,
        Bottom
    }
}
