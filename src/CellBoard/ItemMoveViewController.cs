/*
 * Drives the dialog shown while an item is being moved or placed. ShowView reuses or creates the
 * "ItemMoveView" prefab, resets _isBought, configures the view, sets Buy from whether the item's
 * current placement is valid and makes the view follow the item's transform. BuyTapped places an
 * item taken from board storage or buys a new one and shows its cost as floating text. On success
 * it sets _isBought and disables the current game mode. On failure it explains a shortage of favor
 * points or cash. OnViewDismiss pops the presentation, unsubscribes and removes the follow
 * component.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Game;
using Belsavel.Items;
using Belsavel.Shop;
using Belsavel.GameModes;

namespace Belsavel.CellBoard 
{
	/// <summary>
	/// Item move view controller.
	/// </summary>
	public class ItemMoveViewController : IViewEventSubscriber, IViewDismissSubscriber
	{
		ReusableView    _reusableView = null;  
        /// <summary>
        /// This is set only by a successful BuyTapped and reset each time the view is shown. It is
        /// exposed through IsBought.
        /// </summary>
        bool            _isBought = false;           
		ItemMoveView 	_itemMoveView;
        IEditableItem   _item;

		const string kFloatingTextImagePrefab = "FloatingTextPurchased";

        public ItemMoveViewController(IEditableItem inItem)
        {
            _item = inItem;
        }

		public void Present(ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(delegate { ShowView(); }, type);
        }
		
		void ShowView()
		{
			ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("ItemMoveView", delegate(ReusableView reusableView)
                                                                                       {
                                                                                            _reusableView = reusableView;
                                                                                            _isBought = false;
                                                                                            _itemMoveView = reusableView.GetComponent<ItemMoveView>();
                                                                                            _itemMoveView.Configure(this);
                                                                                            _itemMoveView.BuyEnabled(IsBuyEnabled());
                                                                                            _itemMoveView.VerifyEnabled();
                                                                                            SetToFollow(_item.ObjectTransform);
                                                                                            _reusableView.SubscribeToViewEvents(this);
                                                                                            _reusableView.Show();
                                                                                    });
		}
		
		public void SetActive(bool active)
		{
			if(_itemMoveView != null)
			{
				_itemMoveView.SetActive(active);
			}
		}
		
		public void Dismiss()
		{
			if (_reusableView != null)
			{
				_reusableView.Hide();
			}
		}
		
		public void Configure(MonoBehaviour data)
		{
			_item = (IEditableItem)data;
		}
		

		public void OnViewDismiss(GameObject view)
		{
			if (ViewPresentationManager.Instance != null)
			{
				ViewPresentationManager.Instance.Pop();
			}
			
			_reusableView.UnsubscribeToViewEvents(this);
			_reusableView = null;
			
			// The follow component is removed from the dismissed view object passed in.
			if(view != null)
			{
				view.RemoveComponent<FollowTransformUIObject>();
			}
		}
		
		public bool IsWallItem()
		{
			AppItemMessage item = AppItemMessage.LoadById(_item.ItemId);
			if (item.CellBoardItem.IsWall || item.CellBoardItem.IsWallDeco || item.CellBoardItem.IsDoor)
			{
				return true;
			}
			
			return false;
		}

		public bool IsRotateEnabled()
		{
			return _item.CanRotateEditableItem();
		}

		public bool IsBuyEnabled()
		{
			// Buy is enabled exactly when the item's current placement is valid. Callers can
			// refresh the button through BuyEnabled as the item moves.
			return _item.IsItemPlacementValid();
		}
		
		public void BuyEnabled(bool isEnabled)
		{
			_itemMoveView.BuyEnabled(isEnabled);
		}
		
		public bool IsBought()
		{
			return _isBought;
		}

        public void SetToFollow(Transform targetTransform)
        {
			FollowTransformUIObject follow = _itemMoveView.gameObject.AddComponent<FollowTransformUIObject>();
			follow.TargetTransform = targetTransform;
        }
		
        public void BuyTapped()
        {
			// An item already held in board storage is placed without a purchase, so no cost text
			// is shown for it.
			if (BoardStorageManager.Instance.HasItem(_item.ItemId))
            {
                if(_item.AddItem())
                {
    				_isBought = true;
                    GameModeManager.Instance.DisableCurrentGameMode();
                }
            }
			// Purchase new item
            else if(_item.AddItem ())
            {
                ICellBoardItemMessage cellBoardItem = CellBoardItemList.Instance[_item.ItemId];
                // Favor cost takes precedence. With favorCost 5, "5" is shown with the gem icon
                // even if cash cost is also set; with favorCost 0, the cash cost is shown with the
                // coin icon.
                if (cellBoardItem.CellBoardItem.favorCost > 0)
                {
                    ShowItemPurchasedMessage(_itemMoveView.transform.position, cellBoardItem.CellBoardItem.favorCost.ToString(), "icon_gem_small.png");
                }
                else
                {
                    ShowItemPurchasedMessage(_itemMoveView.transform.position, cellBoardItem.CellBoardItem.cost.ToString(), "icon_coin_small.png");
                }
                
                _isBought = true;
				GameModeManager.Instance.DisableCurrentGameMode();
            }
            // check why we ccouldn't buy the item
            else
            {
                // The failure path only explains unaffordability for listed items. An unknown id
                // returns silently, and if the player can afford the item, no message appears.
                if (!CellBoardItemList.Instance.ContainsKey(_item.ItemId))
                {
                    return;
                }
                
                ICellBoardItemMessage cellBoardItem = CellBoardItemList.Instance[_item.ItemId];
                if (cellBoardItem.CellBoardItem.favorCost > 0)
                {
                    // The same rule as the purchase path applies: an item with a favor cost is
                    // checked only against favor points, never against cash.
                    if (!CurrencyManager.Instance.CheckIfUserCanAfford(cellBoardItem.CellBoardItem.favorCost, CurrencyManager.CurrencyType.FAVORPOINTS))
                    {
                        MessageViewController message = new MessageViewController (AppSharedStrings.FailMessageTitle, AppSharedStrings.FailMessageBodyNotEnoughFavor, "MessageDialog");
                        MessageViewController.Present(message, ViewPresentation.Immediate);
                    }
                }
                else
                {
                    // Not enough cash
                    if (!CurrencyManager.Instance.CheckIfUserCanAfford(cellBoardItem.CellBoardItem.cost, CurrencyManager.CurrencyType.CASH))
                    {
                        MessageViewController message = new MessageViewController (AppSharedStrings.FailMessageTitle, AppSharedStrings.FailMessageBodyNotEnoughCoins, "MessageDialog");
                        MessageViewController.Present(message, ViewPresentation.Immediate);
                    }
                }
            }
        }
		
		public void RotateTapped()
		{
			_item.RotateEditableItem();
		}
		
		public void CancelTapped()
		{
			// Cancel only disables the current game mode. It does not change _isBought or the item
			// here.
			GameModeManager.Instance.DisableCurrentGameMode();
		}
		
		/// <summary>
		/// Floating text uses the purchased-text prefab, showing the cost string with the given
		/// currency icon at the view's position.
		/// </summary>
		void ShowItemPurchasedMessage(Vector3 pos, string cost, string currencyImage)
		{
			var text = new UISpaceFloatingTextViewController(kFloatingTextImagePrefab, pos, cost, currencyImage);
			UISpaceFloatingTextViewController.Present(text);
		}
	}
}
