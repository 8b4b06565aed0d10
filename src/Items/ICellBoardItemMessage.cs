/*
 * Extends IItemMessage with a CellBoardItemMessage and an unlocked flag.
 */
using Belsavel.CellBoard;
using Belsavel.Core.GameContext;

namespace Belsavel.Items
{
	public interface ICellBoardItemMessage : IItemMessage
	{
		CellBoardItemMessage CellBoardItem{ get; }
		bool IsUnlocked{ get; }
	}
}
