/*
 * Exposes a read-only TileSlotMessage.
 */
using Belsavel.Core.GameContext;

namespace Belsavel.Puzzle
{
	public interface ITileSlotMessage
	{
		TileSlotMessage TileSlot { get; }
	}
}
