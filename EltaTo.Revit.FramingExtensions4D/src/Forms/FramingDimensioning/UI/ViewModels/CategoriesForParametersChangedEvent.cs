/*
 * Prism event with no payload, published when a rule's filter-parameter category is changed.
 */
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    public class CategoriesForParametersChangedEvent : PubSubEvent
    {
    }
}
