namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    /// <summary>
    /// Node of the smart details configuration tree, and the kind of rule it holds.
    /// </summary>
    public enum SmartDetailsTreeNodeType
    {
        PointSideRules,
        PointEndRules,
        PointHeightRules,
        SplitRules,
        HorizontalLineSideRules,
        VerticalLineSideRules,
        LineEndRules,
        LineHeightRules,
        LineHeightRulesCopy,
        ConfigurationGroup
    }
}
