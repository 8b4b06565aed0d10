/*
 * An event identifies itself through a string returned by GetEventIdentifier.
 */
using Belsavel.Core.GameContext;

namespace Belsavel.Events
{
    public interface IEvent
	{
        string GetEventIdentifier();
    }
}
