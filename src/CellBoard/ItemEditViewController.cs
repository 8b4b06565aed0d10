/*
 * Drives the edit dialog for an item already placed on the board. Present queues ShowView with the
 * presentation manager; ShowView reuses or creates the "ItemEditView" prefab, configures it,
 * enables its buttons from the item's Can checks and makes the view follow the item's transform.
 * Button taps come back from the view and go to the item. Selling first opens a confirmation
 * dialog, and its static OnConfirmSell event then calls ConfirmSell. OnViewDismiss undoes the
 * presentation push, the sell subscription, the view subscription and the follow component.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Game;
using Belsavel.GameModes;

namespace Belsavel.CellBoard 
{
	/// <summary>
	/// Item edit view controller.
	/// </summary>
	public class ItemEditViewController : IViewEventSubscriber, IViewDismissSubscriber
	{
		ReusableView    _reusableView = null;            
		ItemEditView 	_itemEditView;
		IEditableItem   _item;

		const string kFloatingTextPrefab = "FloatingText";

		public ItemEditViewController(IEditableItem inItem)
		{
			_item = inItem;
		}
		
        public void Present(ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(delegate { ShowView(); }, type);
        }
		
		void ShowView()
		{
			ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("ItemEditView", delegate(ReusableView reusableView)
			{
				_reusableView = reusableView;
				_itemEditView = reusableView.GetComponent<ItemEditView>();
				_itemEditView.Configure(this);
				_itemEditView.VerifyEnabled();
				// SetToFollow adds its component to _itemEditView's game object, so this call must
				// come after that field is assigned above.
				SetToFollow(_item.ObjectTransform);
				_reusableView.SubscribeToViewEvents(this);
				_reusableView.Show();
			});
		}
		
		public void SetActive(bool active)
		{
			if(_itemEditView != null)
			{
				_itemEditView.SetActive(active);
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
			
			// This assumes a view was shown. Clearing the field makes a later Dismiss skip Hide
			// until ShowView runs again.
			_reusableView.UnsubscribeToViewEvents(this);
			_reusableView = null;
			// The sell handler is removed here in case the confirm dialog was opened but never
			// confirmed, so a later confirmation cannot sell this item.
			ConfirmSellViewController.OnConfirmSell -= ConfirmSell;
			
			if(_itemEditView != null)
			{
				_itemEditView.gameObject.RemoveComponent<FollowTransformUIObject>();
			}
		}
		
		public bool IsWallItem()
		{
			AppItemMessage item = AppItemMessage.LoadById(_item.ItemId);
			// Walls, wall decorations and doors count as wall items, and the view then uses its
			// taller size.
			if (item.CellBoardItem.IsWall || item.CellBoardItem.IsWallDeco || item.CellBoardItem.IsDoor)
			{
				return true;
			}
			
			return false;
		}
		
		public bool IsStoreEnabled()
		{
			return _item.CanStoreEditableItem();
		}
		
		public bool IsRotateEnabled()
		{
			return _item.CanRotateEditableItem();
		}
		
		public bool IsSellEnabled()
		{
			return _item.CanSellEditableItem();
		}
		
		public void SetToFollow(Transform targetTransform)
		{
			FollowTransformUIObject follow = _itemEditView.gameObject.AddComponent<FollowTransformUIObject>();
			follow.TargetTransform = targetTransform;
		}
		
		public void RotateTapped()
		{
			_item.RotateEditableItem();
		}
		
		public void StoreTapped()
		{
			if(_item.StoreEditableItem())
			{
				ShowItemStoredMessage();
				// A successful store ends the current game mode. A failed store leaves the dialog
				// open with nothing shown.
				GameModeManager.Instance.DisableCurrentGameMode();
			}
		}
		
		public void SellTapped()
		{
			// Selling is re-checked before the dialog opens. If it is no longer allowed, the
			// buttons are refreshed instead.
			if(!_item.CanSellEditableItem())
			{
				_itemEditView.VerifyEnabled();
				return;
			}
			
			ConfirmSellViewController controller = new ConfirmSellViewController();
			controller.SetSellItem(_item.ItemId);
			
			// Removing the handler before adding it keeps at most one subscription from this
			// controller, so repeated Sell taps cannot sell twice on one confirmation.
			ConfirmSellViewController.OnConfirmSell -= ConfirmSell; ConfirmSellViewController.OnConfirmSell += ConfirmSell;
			ConfirmSellViewController.Present(controller, ViewPresentation.Immediate);
		}

		public void ConfirmSell()
		{
			// The handler unsubscribes before acting, so one confirmation sells the item once.
			ConfirmSellViewController.OnConfirmSell -= ConfirmSell;
			GameModeManager.Instance.DisableCurrentGameMode();
			
			_item.SellEditableItem();
		}
		
		void ShowItemStoredMessage()
		{
			var text = new UISpaceFloatingTextViewController(kFloatingTextPrefab, _itemEditView.transform.position, AppSharedStrings.ItemStoredSuccessMessage);
			UISpaceFloatingTextViewController.Present(text);
		}
	}
}
