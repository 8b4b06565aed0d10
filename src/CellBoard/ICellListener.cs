namespace Belsavel.CellBoard
{
	/// <summary>
	/// Carries out what a cell asks of its board. Each call answers whether it was done.
	/// </summary>
	public interface ICellListener
	{
		bool AddCell(Cell cell);
		bool StoreCell(Cell cell);
		bool SellCell(Cell cell);
	}
}
