/*
 * A Prism pub/sub event with no payload; subscribers get a bare notification.
 */
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events
{
    public class TreeNodesChangeEvent : PubSubEvent
    {
    }
}
