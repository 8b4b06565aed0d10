namespace Belsavel.CellBoard
{
	/// <summary>
	/// The framework's view of the "Board" model, its cells read as ICellMessage.
	/// </summary>
	public class SharedBoard : Board<ICellMessage, SharedBoard>
	{
	}
}
