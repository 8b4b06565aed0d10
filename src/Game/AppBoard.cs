/*
 * Adds appliance-type queries to the main board. A predicate resolves each cell's item id through
 * the item list and compares its appliance type, and the board's own filter applies that predicate
 * to every cell.
 */
using Belsavel.Core;
using Belsavel.CellBoard;

namespace Belsavel.Game
{
	using System;

	/// <summary>
	/// Game implementation of the main board
	/// </summary>
	public class AppBoard : Board<AppCellMessage, AppBoard>
	{
		public static Func<AppCellMessage, bool> FilterByApplianceType(int applianceType)
		{
			return new Func<AppCellMessage, bool>(
				cellMessage =>
				{
					var itemMessage = Singleton<AppItemList>.Instance.LoadById(cellMessage.BaseCell.itemId);
				
					if (itemMessage != null && itemMessage.ApplianceItem != null )
					{
						return itemMessage.ApplianceItem.ApplianceType == (ApplianceType)applianceType;
					}
					// Cells whose item id has no entry, or whose item is not an appliance, never
					// match.
					return false;
				});
		}
		
		public AppCellMessage[] GetCellsWithApplianceType(int applianceType)
		{
			return GetCellsFilteredByCondition(FilterByApplianceType(applianceType));
		}

		public AppCellMessage GetCellWithApplianceType(int applianceType)
		{
			return GetCellsWithApplianceType(applianceType).GetFirst();
		}
	}
}
