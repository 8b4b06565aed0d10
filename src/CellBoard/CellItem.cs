using UnityEngine;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The item standing on a cell: the object under the cell's pivot that holds the item's model.
	/// It always shows the cell's current item.
	/// </summary>
	public class CellItem : MonoBehaviour
	{
		private Cell _cell;

		void Awake()
		{
			_cell = GetComponentInParent<Cell>();
		}

		public int ItemId
		{
			get { return _cell.ItemId; }
		}
	}
}
