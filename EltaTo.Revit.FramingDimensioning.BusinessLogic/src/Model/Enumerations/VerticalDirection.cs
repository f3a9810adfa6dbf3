namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    /// <summary>
    /// Where a horizontal dimension line is placed relative to the measured element.
    /// ByElement leaves the side to each measured element. Left and Right are the sides that the
    /// rule details screen offers for a rule's total dimensions.
    /// </summary>
    public enum VerticalDirection
    {
        Top,
        Bottom,
        ByElement,
        Left,
        Right
    }
}
