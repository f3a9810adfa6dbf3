using Prism.Events;

namespace EltaTo.Common.Events
{
    /// <summary>The item of the given kind that a view model holds was changed to another.</summary>
    public class ItemChangedEvent<T> : PubSubEvent<T>
    {
    }
}
