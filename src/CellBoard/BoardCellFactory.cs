using System;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Makes new cells for the board being shown and starts laying its floor, for those outside
	/// the board (the shop). BoardManager sets Instance to a factory for itself as it wakes; it is
	/// null before any board exists.
	/// </summary>
	public class BoardCellFactory
	{
		public static BoardCellFactory Instance = null;

		readonly BoardManager _boardManager;

		public BoardCellFactory(BoardManager boardManager)
		{
			_boardManager = boardManager;
		}

		/// <summary>
		/// Makes a cell holding the item, not yet placed, at the board's recommended spot for it,
		/// and hands it to creationCallback. Nothing is called when the cell cannot be made.
		/// </summary>
		public void CreateCell(int itemId, Action<Cell> creationCallback)
		{
			_boardManager.CreateCell(itemId, creationCallback);
		}

		/// <summary>
		/// Starts laying the floor tile itemId (GroundEditMode).
		/// </summary>
		public void EnterGroundEditModeWithId(int itemId)
		{
			_boardManager.EnterGroundEditMode(itemId);
		}
	}
}
