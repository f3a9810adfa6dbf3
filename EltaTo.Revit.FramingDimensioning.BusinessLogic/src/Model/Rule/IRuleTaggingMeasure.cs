using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// What a dimensioning or tagging rule selects: a built-in category id (-1 when the rule picks
    /// by group instead) and its group id.
    /// </summary>
    public interface IRuleTaggingMeasure
    {
        long Category { get; set; }
        int GroupId { get; set; }
        bool IsPointBased { get; set; }
        /// <summary>
        /// The category whose parameters the rule's filters read; -1 for the rule's own category.
        /// </summary>
        BuiltInCategory FilterParameterCategory { get; set; }
        /// <summary>
        /// The number of measure or tagging tabs (details) the rule has.
        /// </summary>
        int DetailsCount { get; }
        /// <summary>
        /// Whether the rule may filter by the parameters of another category than its own.
        /// </summary>
        bool IsMultiCategoryFiltersAvailable();
    }
}
