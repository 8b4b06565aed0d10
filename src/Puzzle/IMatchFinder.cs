/*
 * Finds a match set for a slot, a HashSet of potential matches, and reports a move count.
 */
using System.Collections.Generic;

namespace Belsavel.Puzzle
{
	public interface IMatchFinder
	{
		IMatchedTiles FindMatchForTileSlot( ITileSlot tileSlot );
		HashSet<IMatchedTiles> FindPotentialMatchesForTileSlot( ITileSlot tileSlot );
		int MoveCount();
	}
}
