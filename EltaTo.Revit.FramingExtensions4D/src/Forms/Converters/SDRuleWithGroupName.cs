using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    /// <summary>
    /// A smart details rule with the name of its group, and the configuration that holds it when
    /// one is bound: one command parameter for the rule's commands.
    /// </summary>
    public class SDRuleWithGroupName
    {
        public SDRule rule;

        public string Name { get; set; }

        public SmartDetailsConfiguration DetailsConfig { get; set; }
    }
}
