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
        /// The plan and elevation views a tagging detail places its tags in; the last two are the
        /// views of a rebar tagged in its host and of a rectangular rebar tagged by its bar.
        /// </summary>
        Plan,
        Elevation,
        LinearElevation8,
        RectangularRebarReferencingTheBar4,
        /// <summary>
        /// The kinds of rules the smart dimensions screens tell apart: framing with its openings
        /// and sections, curve based elements, point based elements in elevation, plan and model,
        /// and the nearest element, reference and space.
        /// </summary>
        Framing,
        Openings,
        FramingSection,
        CurveBased,
        PointBasedElevation,
        PointBasedPlain,
        PointBasedModel,
        NearestElements,
        NearestReference,
        NearestSpace,
        /// <summary>
        /// The side a tag looks at an element from in a view: its front or back (the view's right
        /// runs along the element) or its left or right (the view's up runs along it); All until
        /// the side is known.
        /// </summary>
        FrontBack,
        LeftRight,
        All,
        /// <summary>
        /// The names the settings tabs use for ParallelSection and NearestElement.
        /// </summary>
        ParallelView = ParallelSection,
        Near = NearestElement
    }
}
