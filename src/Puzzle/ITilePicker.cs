/*
 * Setup takes level data alone; FillBoard takes the slots to fill, level data and the board.
 */
using System.Collections.Generic;
using Belsavel.Levels;

namespace Belsavel.Puzzle
{
	public interface ITilePicker
	{
		void Setup( ILevelDataMessage levelData );
		void FillBoard( List<ITileSlot> tileSlotsToFill, ILevelDataMessage levelData, IPuzzleBoard board );
	}
}
