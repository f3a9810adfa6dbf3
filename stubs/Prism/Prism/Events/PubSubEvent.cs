// Stand-in for the package Prism (Prism.Events, not served here): an event without payload; Publish
// calls every subscriber.
using System;

namespace Prism.Events
{
    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action) => InternalSubscribe(action);

        public virtual void Publish()
        {
            foreach (Delegate subscriber in GetSubscribers())
            {
                ((Action)subscriber)();
            }
        }

        public virtual void Unsubscribe(Action subscriber) => RemoveSubscriber(subscriber);
    }
}
