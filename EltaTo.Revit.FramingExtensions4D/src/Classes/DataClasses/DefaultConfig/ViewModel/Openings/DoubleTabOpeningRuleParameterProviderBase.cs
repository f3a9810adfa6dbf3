using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// A settings tab that holds further tabs: its rule parameters carry, as their values, the
    /// collections of tabs shown inside it.
    /// </summary>
    public class DoubleTabOpeningRuleParameterProviderBase : RuleParameterProviderBase
    {
        public DoubleTabOpeningRuleParameterProviderBase(WeakFunc<string, bool> elementBelongsPredicate)
            : base(elementBelongsPredicate)
        {
        }

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; set; }
    }
}
