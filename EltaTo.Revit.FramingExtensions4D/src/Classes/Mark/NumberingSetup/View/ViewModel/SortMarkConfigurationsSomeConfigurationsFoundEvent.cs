/*
 * Payload-free Prism event published when at least one sort mark configuration is found.
 */
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel
{
    public class SortMarkConfigurationsSomeConfigurationsFoundEvent : PubSubEvent
    {
        public SortMarkConfigurationsSomeConfigurationsFoundEvent()
        {
        }
    }
}
