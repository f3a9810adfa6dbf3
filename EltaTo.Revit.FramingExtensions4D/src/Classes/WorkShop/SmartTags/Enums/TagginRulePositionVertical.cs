namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums
{
    /// <summary>
    /// Where a tag is placed up or down against the element it tags: at its top, centre or bottom,
    /// above or below it, out of the element, or where its host puts it.
    /// </summary>
    public enum TagginRulePositionVertical
    {
        Center,
        Top,
        Bottom,
        Up,
        Down,
        OutOfElement,
        PositionByHost
    }
}
