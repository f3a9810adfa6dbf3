// Stand-in for the package Prism (Prism.Events, not served here): an event's subscriptions, kept in
// the order they were made.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Events
{
    public abstract class EventBase
    {
        private readonly List<KeyValuePair<SubscriptionToken, Delegate>> _subscriptions = new List<KeyValuePair<SubscriptionToken, Delegate>>();

        protected SubscriptionToken InternalSubscribe(Delegate action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            var token = new SubscriptionToken();
            lock (_subscriptions)
            {
                _subscriptions.Add(new KeyValuePair<SubscriptionToken, Delegate>(token, action));
            }
            return token;
        }

        /// <summary>The subscribed delegates at this moment; a subscriber may unsubscribe while being called.</summary>
        protected Delegate[] GetSubscribers()
        {
            lock (_subscriptions)
            {
                return _subscriptions.Select(s => s.Value).ToArray();
            }
        }

        protected void RemoveSubscriber(Delegate action)
        {
            lock (_subscriptions)
            {
                int index = _subscriptions.FindIndex(s => Equals(s.Value, action));
                if (index >= 0)
                {
                    _subscriptions.RemoveAt(index);
                }
            }
        }
    }
}
