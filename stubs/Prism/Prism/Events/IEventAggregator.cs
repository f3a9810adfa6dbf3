// Stand-in for the package Prism (Prism.Events, not served here): the event aggregator's interface.
namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }
}
