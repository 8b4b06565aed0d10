/*
 * Holds matched slots in a settable HashSet, so a slot appears at most once.
 */
using System.Collections.Generic;

namespace Belsavel.Puzzle
{
	public interface IMatchedTiles
	{
		HashSet< ITileSlot > TileSlots { get; set; }
	}
}
