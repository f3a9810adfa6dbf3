/*
 * Payload-free Prism event that triggers a rebuild of the sort mark lists.
 */
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel
{
    public class SortMarkConfigurationsPathChangedEvent : PubSubEvent
    {
        public SortMarkConfigurationsPathChangedEvent()
        {
        }
    }
}
