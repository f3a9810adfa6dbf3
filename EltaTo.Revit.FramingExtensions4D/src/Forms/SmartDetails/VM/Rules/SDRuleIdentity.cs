using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// What kind of rule a rule is: the node of the configuration tree it belongs to.
    /// </summary>
    public class SDRuleIdentity
    {
        public SmartDetailsTreeNodeType RuleType { get; set; }
    }
}
