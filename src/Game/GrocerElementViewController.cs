using Belsavel.Core;
using Belsavel.Shop;
using Belsavel.UI;

namespace Belsavel.Game
{
	/// <summary>
	/// Drives one shop page of the grocer carousel: shows its model on the page and carries out the
	/// page's buy, restock and unlock through GrocerElementInventoryModel, telling the player why
	/// when the model refuses. A new controller is made each time a page is set up for a shop.
	/// </summary>
	public class GrocerElementViewController : IGrocerItemListener
	{
		private const string kSoldOutMessageFormat = "{0} is sold out! Restock it or wait for new stock.";

		private GrocerElementInventoryModel _model;
		private GrocerElementView _view;

		public GrocerElementViewController(GrocerElementInventoryModel model, GrocerElementView view)
		{
			_model = model;
			_view = view;
		}

		public static void Present(GrocerElementViewController controller)
		{
			controller.ShowView();
		}

		public GrocerElementInventoryModel Model
		{
			get { return _model; }
		}

		private void ShowView()
		{
			_view.Configure(this);
		}

		#region IGrocerItemListener implementation
		/// <summary>
		/// Refusals are told in the order the model checks them: level, stock, pantry room, coins.
		/// No room opens the storage-full notice, whose Upgrade leads to the pantry.
		/// </summary>
		public void OnPurchaseItemBuy(int itemIndex)
		{
			GrocerItem item = _model.GrocerItems[itemIndex];
			if (!item.IsSelectionEnabled)
			{
				return;
			}
			if (_model.PurchaseGrocerItem(item))
			{
				ShowView();
				return;
			}

			if (item.MinLevel > Singleton<UserInfo>.Instance.Level)
			{
				ShowMessage(string.Format(AppSharedStrings.ItemLockedMessageFormat, item.name, item.MinLevel));
			}
			else if (_model.MaxStock <= item.InventoryUsed)
			{
				ShowMessage(string.Format(kSoldOutMessageFormat, item.name));
			}
			else if (_model.IsStorageFullForItem(item))
			{
				StorageFullViewController.Present(new StorageFullViewController(() => {}), ViewPresentation.Immediate);
			}
			else
			{
				ShowMessage(AppSharedStrings.FailMessageBodyNotEnoughCoins);
			}
		}

		/// <summary>
		/// Restocking is offered only once the stock is used up; then a refusal means too few gems.
		/// </summary>
		public void OnPurchaseItemRestock(int itemIndex)
		{
			GrocerItem item = _model.GrocerItems[itemIndex];
			if (!item.IsSelectionEnabled)
			{
				return;
			}
			if (_model.PurchaseRestockGrocerItem(item))
			{
				ShowView();
			}
			else if (_model.MaxStock <= item.InventoryUsed)
			{
				ShowMessage(AppSharedStrings.FailMessageBodyNotEnoughFavor);
			}
		}

		public void OnPurchaseItemUnlock(int itemIndex)
		{
			GrocerItem item = _model.GrocerItems[itemIndex];
			if (!item.IsSelectionEnabled || _model.IsGrocerItemAlreadyUnlocked(item))
			{
				return;
			}
			if (_model.UnlockGrocerItem(item))
			{
				ShowView();
			}
			else if (!Singleton<CurrencyManager>.Instance.CheckIfUserCanAfford(item.UnlockCost, CurrencyManager.CurrencyType.CASH))
			{
				ShowMessage(AppSharedStrings.FailMessageBodyNotEnoughCoins);
			}
			else
			{
				ShowMessage(AppSharedStrings.FailMessageBodyNotEnoughFavor);
			}
		}
		#endregion

		/// <summary>
		/// Opens the upgrade dialog of this shop.
		/// </summary>
		public void OnUpgradeTapped()
		{
			GrocerUpgradeViewController.Present(new GrocerUpgradeViewController(_model), ViewPresentation.Immediate);
		}

		private void ShowMessage(string message)
		{
			MessageViewController controller = new MessageViewController(AppSharedStrings.FailMessageTitle, message);
			MessageViewController.Present(controller, ViewPresentation.Immediate);
		}
	}
}
