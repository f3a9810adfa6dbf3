using Prism.Events;

namespace EltaTo.BimCore.Events
{
    /// <summary>
    /// Published when an item's selection changes, with the new selection state or the selected id.
    /// </summary>
    public class SelectionChangedEvent<T> : PubSubEvent<T>
    {
    }
}
