/*
 * Makes a slot from a world position and grid coordinates, and toggles active state.
 */
using UnityEngine;

namespace Belsavel.Puzzle
{
	public interface ITileSlotFactory
	{
		ITileSlot MakeTileSlot( Vector3 worldPosition, int x, int y );
		void SetActive( bool active );
	}
}
