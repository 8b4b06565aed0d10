using System.Collections.Generic;

namespace Belsavel.Items
{
	/// <summary>
	/// Follows the items' upgrade chains: each item names the item it upgrades into
	/// (CellBoardItemMessage.upgradeItemId), and the base item is the one at the start of the
	/// chain, which no other item upgrades into.
	/// </summary>
	public class ItemUpgradeManager : Singleton<ItemUpgradeManager>
	{
		/// <summary>
		/// The item the given one upgrades into, or null at the top of its chain or for an unknown
		/// item.
		/// </summary>
		public ICellBoardItemMessage NextLevelItem(int itemId)
		{
			ICellBoardItemMessage item = CellBoardItemList.Instance.LoadById(itemId);
			if (item == null || item.CellBoardItem == null || item.CellBoardItem.upgradeItemId == 0)
			{
				return null;
			}
			return CellBoardItemList.Instance.LoadById(item.CellBoardItem.upgradeItemId);
		}

		/// <summary>
		/// The id of the first item of the chain the given item belongs to; the item's own id when
		/// nothing upgrades into it (an unknown id included).
		/// </summary>
		public int BaseItemId(int itemId)
		{
			// Which item upgrades into which, read backwards.
			var previousLevel = new Dictionary<int, int>();
			foreach (ICellBoardItemMessage item in CellBoardItemList.Instance.Items)
			{
				if (item.CellBoardItem != null && item.CellBoardItem.upgradeItemId != 0)
				{
					previousLevel[item.CellBoardItem.upgradeItemId] = item.BaseItem.itemId;
				}
			}

			// At most one step per item, so a chain that loops back on itself still ends.
			int baseItemId = itemId;
			int previousItemId;
			for (int steps = 0; steps < previousLevel.Count && previousLevel.TryGetValue(baseItemId, out previousItemId); steps++)
			{
				baseItemId = previousItemId;
			}
			return baseItemId;
		}

		/// <summary>
		/// The first item of the given item's chain, or null for an unknown item.
		/// </summary>
		public ICellBoardItemMessage BaseItem(int itemId)
		{
			return CellBoardItemList.Instance.LoadById(BaseItemId(itemId));
		}
	}
}
