namespace Belsavel.CellBoard
{
	/// <summary>
	/// Answers a cell's questions about the board it stands on.
	/// </summary>
	public interface ICellDataSource
	{
		bool IsCellPlacementValid(Cell cell);

		/// <summary>
		/// Whether the cell is one of the board's placed cells, as opposed to a new one being
		/// placed.
		/// </summary>
		bool IsAlreadyPurchasedCell(Cell cell);
	}
}
