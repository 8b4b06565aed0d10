/*
 * Grid board contract with settable size and pluggable initializer, tile picker, match finder and
 * factories, plus slot lookup, tile placement, and neighbor, row and column queries.
 */
using UnityEngine;
using System.Collections.Generic;
using Belsavel.Core.Protobuf;
using Belsavel.Levels;

namespace Belsavel.Puzzle
{
	public interface IPuzzleBoard
	{
		int Width { get; set; }
		int Height { get; set; }
		IBoardInitializer BoardInitializer { get; set; }
		ITilePicker TilePicker { get; set; }
		IMatchFinder MatchFinder { get; set; }
		ITileSlotFactory SlotFactory { get; set; }
		ITileFactory TileFactory { get; set; }
		
		/// <summary>
		/// Overloads differ by coordinate type: SlotAtPosition&lt;T&gt;(2, 3) binds the int
		/// overload, while (2f, 3) binds the float one.
		/// </summary>
		T SlotAtPosition<T>( float x, float y ) where T : ITileSlot;
		T SlotAtPosition<T>( int x, int y ) where T : ITileSlot;

		/// <summary>
		/// Tiles are placed by grid coordinates or by slot; the falling variant also takes a
		/// Vector3 start position.
		/// </summary>
		ITile AddTileAtSlot( int x, int y, ProtobufMessage message );
		ITile AddTileAtSlot( ITileSlot slot, ProtobufMessage message );
		ITile AddFallingTile( ITileSlot slot, Vector3 position, ProtobufMessage message );
		
		Vector3 WorldPositionFromGamePosition( int x, int y );
		
		List< ITileSlot > NeighborsForSlot( ITileSlot slot );
		List< ITileSlot > SlotsInRow( int row );
		List< ITileSlot > SlotsInColumn( int column );
		
		bool IsValidMove( params ITileSlot[] slots );
		/// <summary>
		/// Both enumerators constrain T to ITileSlot, like SlotAtPosition, so callers choose their
		/// slot type.
		/// </summary>
		SlotEnumerator<T> SlotEnumerator<T>() where T : ITileSlot;
		SlotWithTileEnumerator<T> SlotWithTileEnumerator<T>() where T : ITileSlot;
	}
}
