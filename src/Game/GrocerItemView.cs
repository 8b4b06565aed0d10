using System;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
	/// <summary>
	/// One ingredient row of a grocer page: name, picture, price, stock left and the amount in the
	/// pantry, with Buy, Restock (once the stock is used up: gem cost and time left) or Unlock (an
	/// ingredient with an unlock cost that is not bought yet), and the level it needs. Its buttons
	/// go to the IGrocerItemListener with the row's index.
	/// </summary>
	public class GrocerItemView : MonoBehaviour
	{
		[SerializeField]
		private FontController _nameText;
		[SerializeField]
		private Image _itemImage;
		[SerializeField]
		private FontController _costText;
		[SerializeField]
		private FontController _stockText;
		[SerializeField]
		private FontController _ownedText;
		[SerializeField]
		private Button _buyButton;
		[SerializeField]
		private Button _restockButton;
		[SerializeField]
		private FontController _restockCostText;
		[SerializeField]
		private FontController _restockTimeText;
		[SerializeField]
		private Button _unlockButton;
		[SerializeField]
		private FontController _unlockCostText;
		[SerializeField]
		private GameObject _lockedContainer;
		[SerializeField]
		private FontController _lockedLevelText;

		private IGrocerItemListener _listener;
		private int _index;

		public void Configure(IGrocerItemListener listener, int index, GrocerItem item, GrocerElementInventoryModel model)
		{
			_listener = listener;
			_index = index;

			_nameText.text = item.name;
			_itemImage.AsyncLoadSprite(item.Thumbnail);
			_costText.text = item.Cost.ToString();
			// InventoryUsed reads int.MaxValue while restocking, so nothing is left then.
			int stockLeft = Math.Max(0, model.MaxStock - item.InventoryUsed);
			_stockText.text = string.Format("{0}/{1}", stockLeft, model.MaxStock);
			_ownedText.text = "x" + model.GetIngredientQuantityOwned(item);

			// Texts are written only on the parts shown, whose labels are awake.
			bool needsUnlock = (item.UnlockCost > 0 || item.UnlockFavorCost > 0 || item.UnlockFoodCost > 0) && !model.IsGrocerItemAlreadyUnlocked(item);
			_unlockButton.gameObject.SetActive(needsUnlock);
			if (needsUnlock)
			{
				_unlockCostText.text = item.UnlockFavorCost > 0 ? item.UnlockFavorCost.ToString() : item.UnlockCost.ToString();
			}
			_buyButton.gameObject.SetActive(!needsUnlock);

			bool canRestock = !needsUnlock && stockLeft <= 0;
			_restockButton.gameObject.SetActive(canRestock);
			if (canRestock)
			{
				_restockCostText.text = item.GetRestockingCost(model.MaxStock).ToString();
				_restockTimeText.text = TimeUtils.FormatInHMS((int)item.GetTimeUntilRestock());
			}

			bool levelLocked = item.MinLevel > Singleton<UserInfo>.Instance.Level;
			_lockedContainer.SetActive(levelLocked);
			if (levelLocked)
			{
				_lockedLevelText.text = string.Format(AppSharedStrings.ItemLockedLevelString, item.MinLevel);
			}

			// The tutorial lets only its own ingredient be chosen.
			_buyButton.interactable = item.IsSelectionEnabled;
			_restockButton.interactable = item.IsSelectionEnabled;
			_unlockButton.interactable = item.IsSelectionEnabled;
		}

		#region UI Event Handlers
		public void OnBuyClicked()
		{
			_listener.OnPurchaseItemBuy(_index);
		}

		public void OnRestockClicked()
		{
			_listener.OnPurchaseItemRestock(_index);
		}

		public void OnUnlockClicked()
		{
			_listener.OnPurchaseItemUnlock(_index);
		}
		#endregion
	}
}
