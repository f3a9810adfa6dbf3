namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums
{
    /// <summary>
    /// Where a tag is placed across the element it tags: at its left, centre or right, out of the
    /// element, or where its host puts it.
    /// </summary>
    public enum TagginRulePositionHorizontal
    {
        Center,
        Left,
        Right,
        OutOfElement,
        PositionByHost
    }
}
