using System;
using System.Collections.Generic;

namespace Belsavel.Events
{
    /// <summary>
    /// Keeps the listeners attached to each event type, keyed by the event's identifier, and hands
    /// every broadcast event to the listeners attached for its identifier.
    /// </summary>
    public static class EventManager
    {
        private static Dictionary<string, List<IEventListener>> _listeners = new Dictionary<string, List<IEventListener>>();

        /// <summary>
        /// The event only names the type (callers pass its shared event). A listener already
        /// attached for that type is not added twice.
        /// </summary>
        public static void AttachListenerToEvent(IEvent eventType, IEventListener listener)
        {
            string identifier = eventType.GetEventIdentifier();
            List<IEventListener> listeners;
            if (!_listeners.TryGetValue(identifier, out listeners))
            {
                listeners = new List<IEventListener>();
                _listeners.Add(identifier, listeners);
            }

            if (!listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }

        public static void DetachListenerForEvent(IEvent eventType, IEventListener listener)
        {
            List<IEventListener> listeners;
            if (_listeners.TryGetValue(eventType.GetEventIdentifier(), out listeners))
            {
                listeners.Remove(listener);
            }
        }

        /// <summary>
        /// Walks a copy of the listeners, so a listener may attach or detach while it handles the
        /// event. One detached by an earlier listener of the same broadcast is skipped, and one
        /// attached during it first hears the next broadcast.
        /// </summary>
        public static void BroadcastEvent(IEvent eventToBroadcast)
        {
            List<IEventListener> listeners;
            if (!_listeners.TryGetValue(eventToBroadcast.GetEventIdentifier(), out listeners))
            {
                return;
            }

            IEventListener[] snapshot = listeners.ToArray();
            foreach (IEventListener listener in snapshot)
            {
                if (listeners.Contains(listener))
                {
                    listener.OnEventReceived(eventToBroadcast);
                }
            }
        }
    }
}
