/*
 * Makes a tile for a slot from a ProtobufMessage; the falling variant also takes a start position
 * and the board.
 */
using UnityEngine;
using Belsavel.Core.Protobuf;

namespace Belsavel.Puzzle
{
	public interface ITileFactory
	{
		ITile MakeTileForSlot( ProtobufMessage message, ITileSlot slot );
		ITile MakeFallingTileForSlot( ProtobufMessage message, ITileSlot slot, Vector3 position, IPuzzleBoard board );
	}
}
