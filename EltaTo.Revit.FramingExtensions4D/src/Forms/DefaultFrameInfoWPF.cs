using System.Linq;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// The view models of all tabs of the configuration window, made from one frame configuration.
    /// </summary>
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// The controller of the opening (or joined opening) configuration the window edits; null
        /// until such a configuration is bound.
        /// </summary>
        public ITemporaryOpeningConfigOrOpeningToOpeningJoinManager CC { get; set; }

        /// <summary>
        /// The controller of the window's list of configurations (pick, save, rename, delete).
        /// </summary>
        public IMultiConfigController FormMultiConfigController { get; set; }

        /// <summary>
        /// A types filter that lets every type through, for a configuration bound without one.
        /// </summary>
        public static TypesFilter GetEmptyTypesFilter()
        {
            return new TypesFilter();
        }

        /// <summary>
        /// Sets the rule's value again so that the rules that follow it are worked out anew; no
        /// rule, nothing done.
        /// </summary>
        public static void RetriggerRuleParameter(RuleParameterExtended rule)
        {
            if (rule != null)
            {
                rule.ValueString = rule.ValueString;
            }
        }

        /// <summary>
        /// Sets again the member type rules of a join tab (those named after the tab's group), so
        /// the previews and rules that follow the chosen types are brought up to date.
        /// </summary>
        public static void ReTriggerFrameJoinBeamTypes(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName)
        {
            foreach (var rule in ruleParameters.FindParameterStartingWith(groupName + "ruleBeamType").ToList())
            {
                RetriggerRuleParameter(rule);
            }
        }
    }
}
