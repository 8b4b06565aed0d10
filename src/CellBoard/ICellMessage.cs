namespace Belsavel.CellBoard
{
	/// <summary>
	/// A board cell's message as the board stores it: the framework's cell fields live in
	/// BaseCell, and a game's message wraps them with its own fields.
	/// </summary>
	public interface ICellMessage
	{
		CellMessage BaseCell { get; }
	}
}
