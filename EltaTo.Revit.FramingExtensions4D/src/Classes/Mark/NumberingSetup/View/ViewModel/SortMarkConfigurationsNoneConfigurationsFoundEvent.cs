/*
 * Payload-free Prism event published when no sort mark configurations are found.
 */
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel
{
    public class SortMarkConfigurationsNoneConfigurationsFoundEvent : PubSubEvent
    {
        public SortMarkConfigurationsNoneConfigurationsFoundEvent()
        {
        }
    }
}
