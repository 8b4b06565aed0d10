/*
 * Lets craft wrappers expose their underlying CraftMessage through BaseCraft.
 */
using Belsavel.Core.GameContext;

namespace Belsavel.Crafting
{
    public interface ICraftMessage
	{
        CraftMessage BaseCraft { get; }
    }
}
