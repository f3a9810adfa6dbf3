namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations
{
    /// <summary>
    /// The view in which a measure tab of a rule dimensions its elements; Top, Right, Bottom and
    /// Left are the sides of an element that a tab may look at.
    /// </summary>
    public enum ElementViewType
    {
        Horizontal,
        Vertical,
        Section,
        Diagonal,
        ParallelSection,
        NearestElement,
        Top,
        Right,
        Bottom,
        Left,
        /// <summary>
        /// The names the settings tabs use for ParallelSection and NearestElement.
        /// </summary>
        ParallelView = ParallelSection,
        Near = NearestElement
    }
}
