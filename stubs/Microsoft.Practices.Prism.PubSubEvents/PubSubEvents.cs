// Stands in for Prism's event aggregator (the Prism.PubSubEvents package is not served here), with the members the
// project chooser (100) calls: one event object a type, whose subscribers get each publication in the order they
// subscribed, on the publisher's thread.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.PubSubEvents
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> m_events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (m_events)
            {
                if (!m_events.TryGetValue(typeof(TEventType), out EventBase e))
                    m_events[typeof(TEventType)] = e = new TEventType();
                return (TEventType)e;
            }
        }
    }

    public abstract class EventBase { }

    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> m_subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action)
        {
            lock (m_subscribers)
                m_subscribers.Add(action);
        }

        public void Unsubscribe(Action<TPayload> action)
        {
            lock (m_subscribers)
                m_subscribers.Remove(action);
        }

        public void Publish(TPayload payload)
        {
            Action<TPayload>[] subscribers;
            lock (m_subscribers)
                subscribers = m_subscribers.ToArray();
            foreach (Action<TPayload> subscriber in subscribers)
                subscriber(payload);
        }
    }
}
