using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// A settings tab of the configuration window, named by its tag, group and display name. It
    /// keeps the test of whether a member (by its unique id) belongs to the frame being edited,
    /// null where the tab edits no frame.
    /// </summary>
    public class RuleParameterProviderBase : IRuleParameterExtendedProvider
    {
        protected WeakFunc<string, bool> _elementBelongsPredicate;

        public RuleParameterProviderBase(WeakFunc<string, bool> elementBelongsPredicate)
        {
            _elementBelongsPredicate = elementBelongsPredicate;
        }

        /// <summary>
        /// Sets the test of frame membership before the rules are built, so that their type lists
        /// know which members the edited frame holds (null: no frame).
        /// </summary>
        protected void SetElementBelongsPredicate(WeakFunc<string, bool> elementBelongsPredicate)
        {
            _elementBelongsPredicate = elementBelongsPredicate;
        }

        public string TAG { get; set; }

        public string DisplayName { get; set; }

        public string GroupName { get; set; }

        public StudType StudsType { get; set; }

        public bool IsVisible { get; set; } = true;
    }
}
