/*
 * Prism pub-sub event that MeasureRulesViewModel publishes with the newly selected rule wrapper.
 */
using EltaTo.Revit.FramingDimensioning.UI.ModelWrappers;
using Prism.Events;

namespace EltaTo.Revit.FramingDimensioning.UI.Events;
public class MeasureRuleChangeEvent : PubSubEvent<MeasureRuleWrapper>
{
}
