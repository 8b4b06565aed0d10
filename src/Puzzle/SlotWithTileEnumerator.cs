using System;
using System.Collections;
using System.Collections.Generic;

namespace Belsavel.Puzzle{

	/// <summary>
	/// A general enumerator for our boards. Enumerates from bottom to top,
	/// left to right.
	/// Only enumerates over tile slots that contain tiles.
	/// </summary>
	public class SlotWithTileEnumerator<T> : IEnumerator where T : ITileSlot {
		
		List<ITileSlot> _slotsWithTiles;

		/// <summary>
		/// Initializes a new instance of the <see cref="Belsavel.Puzzle.SlotWithTileEnumerator{T}"/> class.
		/// </summary>
		/// <param name="slots">A collection of slots.</param>
		public SlotWithTileEnumerator(HashSet<ITileSlot> slots){
			_slotsWithTiles = new List<ITileSlot>();

			foreach (ITileSlot slot in slots){
				// Slots are collected once at construction; changes made later are not seen.
				// HashSet order is not defined.
				if (slot.HasTile()){
					_slotsWithTiles.Add(slot);
				}
			}
			Reset();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Belsavel.Puzzle.SlotWithTileEnumerator{T}"/> class.
		/// </summary>
		/// <param name="slots">2D array of slots.</param>
		public SlotWithTileEnumerator(ITileSlot[,] slots) {
			_slotsWithTiles = new List<ITileSlot>();

			// Uses SlotEnumerator's order: x outer, y inner.
			var enumerator = new SlotEnumerator<ITileSlot>(slots);
			while (enumerator.MoveNext()){
				var slot = enumerator.Current;
				if (slot.HasTile()){
					_slotsWithTiles.Add(slot);
				}
			}

			Reset();
		}
	
		int _index;

		#region IEnumerator implementation

		object IEnumerator.Current {
			get { return Current; }
		}

		public bool MoveNext()
		{
			_index++;
			return (_index < _slotsWithTiles.Count);
		}

		public void Reset()
		{
			_index = -1;
		}

		public T Current
		{
			get { return (T)_slotsWithTiles[_index]; }
		}

		#endregion
	}
}
