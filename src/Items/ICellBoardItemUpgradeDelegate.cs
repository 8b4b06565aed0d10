/*
 * Notified for a cell both before and after its item upgrades.
 */
using Belsavel.CellBoard;

namespace Belsavel.Items
{
	public interface ICellBoardItemUpgradeDelegate
	{
		void CellItemWillUpgrade( Cell cell );
		void CellItemUpgraded( Cell cell );
	}
}
