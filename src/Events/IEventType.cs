/*
 * Declared internal, so only code in the same assembly can see it.
 */
using Belsavel.Core.GameContext;

namespace Belsavel.Events
{
    internal interface IEventType
    {
        string GetEventIdentifier();
    }
}
