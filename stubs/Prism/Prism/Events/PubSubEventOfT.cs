// Stand-in for the package Prism (Prism.Events, not served here): an event with a payload; Publish
// hands the payload to every subscriber.
using System;

namespace Prism.Events
{
    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action) => InternalSubscribe(action);

        public virtual void Publish(TPayload payload)
        {
            foreach (Delegate subscriber in GetSubscribers())
            {
                ((Action<TPayload>)subscriber)(payload);
            }
        }

        public virtual void Unsubscribe(Action<TPayload> subscriber) => RemoveSubscriber(subscriber);
    }
}
