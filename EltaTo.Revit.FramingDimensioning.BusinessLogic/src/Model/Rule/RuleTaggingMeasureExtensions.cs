using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public static class RuleTaggingMeasureExtensions
    {
        /// <summary>
        /// Group 1 holds the point and face based details, group 2 the point based details hosted
        /// on other elements.
        /// </summary>
        public static bool IsFaceOrHostPointBasedDetails(this IRuleTaggingMeasure rule)
        {
            return rule.GroupId == 1 || rule.GroupId == 2;
        }

        /// <summary>
        /// Group 1 holds the point and face based details, group 7 the point and face based
        /// utilities.
        /// </summary>
        public static bool IsPointFaceBasedRule(this IRuleTaggingMeasure rule)
        {
            return rule.GroupId == 1 || rule.GroupId == 7;
        }

        /// <summary>
        /// Whether the rule's category is that of columns, structural or architectural.
        /// </summary>
        public static bool IsColumnCategory(this IRuleTaggingMeasure rule)
        {
            return rule.Category == (long)BuiltInCategory.OST_StructuralColumns
                || rule.Category == (long)BuiltInCategory.OST_Columns;
        }
    }
}
