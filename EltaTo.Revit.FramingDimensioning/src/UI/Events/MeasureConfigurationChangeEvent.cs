/*
 * Prism pub-sub event that carries a MeasureConfigurationWrapper; MeasureRulesViewModel subscribes
 * to it.
 */
using EltaTo.Revit.FramingDimensioning.UI.ModelWrappers;
using Prism.Events;

namespace EltaTo.Revit.FramingDimensioning.UI.Events;
public class MeasureConfigurationChangeEvent : PubSubEvent<MeasureConfigurationWrapper>
{
}
