namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations
{
    /// <summary>
    /// The view in which a measure tab of a rule dimensions its elements.
    /// </summary>
    public enum ElementViewType
    {
        Horizontal,
        Vertical,
        Section,
        Diagonal,
        ParallelSection,
        NearestElement
    }
}
