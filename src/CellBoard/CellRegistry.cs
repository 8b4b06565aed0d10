using System.Collections.Generic;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The live cells by cell id. A cell registers itself when it is given its message and leaves
	/// when it is destroyed.
	/// </summary>
	public class CellRegistry
	{
		private static CellRegistry _instance;

		private readonly Dictionary<ulong, Cell> _cells = new Dictionary<ulong, Cell>();

		private CellRegistry()
		{
		}

		public static CellRegistry Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new CellRegistry();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Every registered cell, in no particular order.
		/// </summary>
		public IEnumerable<Cell> Cells
		{
			get { return _cells.Values; }
		}

		/// <summary>
		/// The cell with this id, or null when no live cell has it.
		/// </summary>
		public Cell GetCellById(ulong cellId)
		{
			Cell cell;
			if (_cells.TryGetValue(cellId, out cell))
			{
				return cell;
			}
			return null;
		}

		/// <summary>
		/// A later cell with the same id replaces the earlier one (a rebuilt board registers its
		/// new cells before the old ones are destroyed).
		/// </summary>
		public void Register(Cell cell)
		{
			_cells[cell.CellId] = cell;
		}

		/// <summary>
		/// Only the cell registered under its id removes the entry.
		/// </summary>
		public void Unregister(Cell cell)
		{
			Cell registered;
			if (_cells.TryGetValue(cell.CellId, out registered) && ReferenceEquals(registered, cell))
			{
				_cells.Remove(cell.CellId);
			}
		}
	}
}
