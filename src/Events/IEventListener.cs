/*
 * Listener lifecycle: attach to events, receive each IEvent, then detach.
 */
using Belsavel.Core.GameContext;

namespace Belsavel.Events
{
    public interface IEventListener
    {
        void AttachToEvents();
        void OnEventReceived( IEvent eventReceived );
        void DetachFromEvents();
    }
}
