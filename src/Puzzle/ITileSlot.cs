/*
 * Comparable slot with settable X and Y, a tile check and Reset.
 */
using System;

namespace Belsavel.Puzzle
{
	public interface ITileSlot : IComparable
	{
		int X { get; set; }
		int Y { get; set; }
		bool HasTile();
		void Reset();
	}
}
