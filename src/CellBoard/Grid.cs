using System.Collections.Generic;

using UnityEngine;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The board's slots and which cell stands on each. A cell takes the one slot its position
	/// rounds to (model space, SlotSize units per slot); a slot at (x, z) lies inside the board
	/// when bounds.x &lt;= x &lt; bounds.x + bounds.width, and the same for z with bounds.y and
	/// bounds.height.
	/// </summary>
	public class Grid : MonoBehaviour
	{
		/// <summary>
		/// The slots of the board: x and y of the rect are the board's x and z.
		/// </summary>
		public Rect bounds;

		[SerializeField]
		float _slotSize = 1f;

		readonly Dictionary<long, Cell> _cellsBySlot = new Dictionary<long, Cell>();
		readonly Dictionary<Cell, long> _slotsByCell = new Dictionary<Cell, long>();

		public float SlotSize
		{
			get { return _slotSize; }
		}

		/// <summary>
		/// Starts over with an empty board of these slots.
		/// </summary>
		public void SetupWithBoundingRect(Rect rect)
		{
			bounds = rect;
			_cellsBySlot.Clear();
			_slotsByCell.Clear();
		}

		/// <summary>
		/// Grows the board to these slots; the cells keep their slots.
		/// </summary>
		public void ExpandWithBoundingRect(Rect rect)
		{
			bounds = rect;
		}

		/// <summary>
		/// The cell now stands on the slot of its current position (and no longer on the one it
		/// had).
		/// </summary>
		public void ObjectPlacedOnGrid(Cell cell)
		{
			ObjectRemovedFromGrid(cell);
			long slot = SlotKey(GetObjectPositionInGrid(cell));
			_cellsBySlot[slot] = cell;
			_slotsByCell[cell] = slot;
		}

		public void ObjectRemovedFromGrid(Cell cell)
		{
			long slot;
			if (!_slotsByCell.TryGetValue(cell, out slot))
			{
				return;
			}
			_slotsByCell.Remove(cell);
			Cell occupant;
			if (_cellsBySlot.TryGetValue(slot, out occupant) && occupant == cell)
			{
				_cellsBySlot.Remove(slot);
			}
		}

		/// <summary>
		/// Whether the cell may stand where it is now: on a slot inside the board that no other
		/// cell takes.
		/// </summary>
		public bool IsObjectPlacementValid(Cell cell)
		{
			Vector3 position = GetObjectPositionInGrid(cell);
			if (position.x < bounds.x || position.x >= bounds.x + bounds.width || position.z < bounds.y || position.z >= bounds.y + bounds.height)
			{
				return false;
			}
			Cell occupant;
			return !_cellsBySlot.TryGetValue(SlotKey(position), out occupant) || occupant == null || occupant == cell;
		}

		/// <summary>
		/// The slot the cell's position rounds to, in model space.
		/// </summary>
		public Vector3 GetObjectPositionInGrid(Cell cell)
		{
			Vector3 position = cell.transform.localPosition;
			return new Vector3(Mathf.Round(position.x / _slotSize) * _slotSize, 0, Mathf.Round(position.z / _slotSize) * _slotSize);
		}

		long SlotKey(Vector3 position)
		{
			return ((long)Mathf.RoundToInt(position.x / _slotSize) << 32) ^ (uint)Mathf.RoundToInt(position.z / _slotSize);
		}
	}
}
