namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// Marks measurements of one rule that are joined across tabs; priority "0" marks the tab the
    /// others are joined into.
    /// </summary>
    public class JoinMeasurementsBetweenSameRuleTabsInfo
    {
        public JoinMeasurementsBetweenSameRuleTabsInfo(string ruleUid, string priority)
        {
            RuleUid = ruleUid;
            Priority = priority;
        }

        public string RuleUid { get; }

        public string Priority { get; }
    }
}
