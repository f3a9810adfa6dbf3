/*
 * A Prism pub/sub event whose subscribers receive a MeasureConfigurationWrapper as payload.
 */
using Prism.Events;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events
{
    public class MeasureConfigurationChangeEvent : PubSubEvent<MeasureConfigurationWrapper>
    {
    }
}
