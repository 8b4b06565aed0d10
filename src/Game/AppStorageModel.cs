/*
 * Extends the storage model with the app's item data and a pantry upgrade. SetupModel looks up the
 * next-level item and gathers its parts and cash cost into a ConstructablePartList. BuyAllParts
 * pays that list off, and UpgradeStorage spends it by handing the model to the cell's upgrade.
 * Once the cell has upgraded, SetupModel runs again for the new level.
 */
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Items;
using Belsavel.Shop;

namespace Belsavel.Game
{
	/// <summary>
	/// The pantry's model: names and thumbnails of the stored items from the item list, the grocer that sells
	/// more of each, and the upgrade to the pantry's next level (its parts plus its cash cost).
	/// </summary>
	public class AppStorageModel : StorageModel, ICellBoardItemUpgradeDataSource, ICellBoardItemUpgradeDelegate
	{
		/// <summary>
		/// Null when ItemUpgradeManager reports no next level; HasUpgrade and UpgradeCapacity test
		/// it.
		/// </summary>
		private AppItemMessage _upgradedItem;
		private ConstructablePartList _partsForUpgrade;

		public AppStorageModel(int storageTypeId, ulong cellId, int itemId) : base(storageTypeId, cellId, itemId)
		{
		}

		public override ConstructablePartList PartsForUpgrade { get { return _partsForUpgrade; } }
		public override int BuyAllCost { get { return _partsForUpgrade.BuyAllCost; } }
		public override bool NeedsParts { get { return _partsForUpgrade.NeedsParts; } }
		public override bool HasUpgrade { get { return _upgradedItem != null; } }
		/// <summary>
		/// Without a next level, the current StorageCapacity is reported instead.
		/// </summary>
		public override int UpgradeCapacity { get { return HasUpgrade ? _upgradedItem.CellBoardItem.storage.capacity : StorageCapacity; } }

		protected override void SetupModel(int storageTypeId, ulong cellId, int itemId)
		{
			base.SetupModel(storageTypeId, cellId, itemId);
			_upgradedItem = (AppItemMessage)ItemUpgradeManager.Instance.NextLevelItem(itemId);
			// A fresh list is made on every setup, so parts of a former level never carry over;
			// with no next level the list stays empty.
			_partsForUpgrade = new ConstructablePartList();
			if (_upgradedItem != null)
			{
				_partsForUpgrade.AppendParts(_upgradedItem.CellBoardItem.Parts);
				// The cash cost joins the parts only when it is positive, so a next level with
				// cost 0 needs its parts alone.
				if (_upgradedItem.CellBoardItem.cost > 0)
					_partsForUpgrade.AppendCurrencyPart(CurrencyManager.CurrencyType.CASH, _upgradedItem.CellBoardItem.cost);
			}
		}

		public override string GetItemThumbnail(int itemId) { return AppItemMessage.LoadById(itemId).CellBoardItem.thumbnail; }
		public override string GetItemName(int itemId) { return AppItemMessage.LoadById(itemId).BaseItem.name; }
		public override string GetMoreItemThumbnail(int itemId) { return AppItemMessage.LoadById(GetMoreItemId(itemId)).CellBoardItem.thumbnail; }
		public override string GetMoreItemName(int itemId) { return AppItemMessage.LoadById(GetMoreItemId(itemId)).BaseItem.name; }

		/// <summary>The first-level grocer that sells the item, or 0 when no grocer does.</summary>
		public override int GetMoreItemId(int itemId)
		{
			AppItemMessage item = AppItemMessage.LoadById(itemId);
			// Candidates are grocer items at their first level, which BaseItemId maps to
			// themselves. The first one in AppItemList order whose grocer type takes this item as
			// an ingredient wins.
			AppItemMessage grocer = Singleton<AppItemList>.Instance.Items.Cast<AppItemMessage>()
				.Where(i => i.IsGrocerItem && ItemUpgradeManager.Instance.BaseItemId(i.ItemId) == i.ItemId)
				.FirstOrDefault(i => item.IsIngredientForGrocer(i.GrocerItem.GrocerType));
			return grocer == null ? 0 : grocer.ItemId;
		}

		/// <summary>Pays for every missing part with gems, as the grocer upgrade does.</summary>
		public override bool BuyAllParts()
		{
			int cost = BuyAllCost;
			// The check and the spend both use FAVORPOINTS, and nothing is queued or granted when
			// the user can't afford the cost.
			if (!CurrencyManager.Instance.CheckIfUserCanAfford(cost, CurrencyManager.CurrencyType.FAVORPOINTS))
				return false;
			// The buy-all event is queued before the local spend and grant. HandleOnStorageUpdated
			// runs last, so listeners see the parts already granted.
			ChangeEventController.Instance.AddChangeEvent(_partsForUpgrade.CreateBuyAllItemsChangeEventMessage(AppBuyAllItemsChangeEventSource.STORAGE_UPGRADE));
			CurrencyManager.Instance.SpendCurrency(cost, CurrencyManager.CurrencyType.FAVORPOINTS);
			_partsForUpgrade.GrantAll();
			HandleOnStorageUpdated();
			return true;
		}

		public override bool UpgradeStorage()
		{
			Cell cell = CellRegistry.Instance.GetCellById(_cellId);
			if (!CanUpgrade(cell))
				return false;
			// The model is handed to the cell as both the upgrade data source and the delegate.
			// Its callbacks below spend the parts and reload the model.
			cell.Upgrade(this, this);
			return true;
		}

		public bool CanUpgrade(Cell cell) { return HasUpgrade && !NeedsParts; }
		public int UpgradedItemId(Cell cell) { return _upgradedItem.ItemId; }

		public void CellItemWillUpgrade(Cell cell)
		{
			_partsForUpgrade.SpendAll();
			ChangeEventController.Instance.AddChangeEvent(new UpgradeCellChangeEventMessage(cell.CellId, UpgradedItemId(cell)));
		}

		public void CellItemUpgraded(Cell cell)
		{
			// The cell's base item id is now the upgraded item, so SetupModel fetches the level
			// after it and rebuilds the part list.
			SetupModel(StorageTypeId, cell.CellId, cell.CellInfo.BaseCell.itemId);
			HandleOnStorageUpdated();
		}
	}
}
