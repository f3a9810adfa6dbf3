using Prism.Events;

namespace EltaTo.Common.UI.PrismEvents
{
    /// <summary>The window should step aside (while the user picks in the model).</summary>
    public class HideEvent : PubSubEvent
    {
    }
}
