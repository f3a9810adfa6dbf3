/*
 * A Prism pub/sub event that hands subscribers a MeasureRuleWrapper as its payload.
 */
using Prism.Events;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events
{
    public class MeasureRuleChangeEvent : PubSubEvent<MeasureRuleWrapper>
    {
    }
}
