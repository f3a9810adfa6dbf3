namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums
{
    /// <summary>
    /// Which way a tag is moved to get clear of the tags already placed: not at all (None, Nothing),
    /// vertically, horizontally or both.
    /// </summary>
    public enum TagginRuleAvoidTagOverlap
    {
        None,
        Nothing,
        Vertically,
        Horizontally,
        VerticallyAndHorizontally
    }
}
