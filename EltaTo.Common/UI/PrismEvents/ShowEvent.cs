using Prism.Events;

namespace EltaTo.Common.UI.PrismEvents
{
    /// <summary>The window should come back after stepping aside.</summary>
    public class ShowEvent : PubSubEvent
    {
    }
}
