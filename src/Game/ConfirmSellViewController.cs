/*
 * Controls the sell confirmation dialog. SetSellItem loads the item, then Present queues ShowView,
 * which creates the "ConfirmSellDialog", pushes a hidden HUD state and configures the view with
 * this controller. Confirming raises the static OnConfirmSell event for whichever controllers
 * subscribed, then hides the dialog. Dismissal pops the presentation, removes the hidden HUD state
 * and unsubscribes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
	/// <summary>
	/// Confirm sell view controller.
	/// </summary>
	public class ConfirmSellViewController : IViewEventSubscriber, IViewHideBeginSubscriber, IViewDismissSubscriber
	{
		ConfirmSellView _view;
		AppItemMessage  _item;
		/// <summary>
		/// The empty delegate lets the event be raised without a null check. Being static, each
		/// confirmation reaches every subscriber across all controllers.
		/// </summary>
		public static event Action OnConfirmSell = delegate {};
		
        public static void Present(ConfirmSellViewController controller, ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(delegate { controller.ShowView(); }, type);
        }
		
		void ShowView()
		{
			ViewManagerRegistry.MainViewManager.Create<Dialog>("ConfirmSellDialog", delegate (Dialog dialog)
                                                            {
                                                                HUDStack.Instance.Push(HUDStack.State.Hidden);
                                                                _view = dialog.GetComponent<ConfirmSellView>();
                                                                _view.Configure(this);
			                                                    dialog.SubscribeToViewEvents(this);
                                                                dialog.Show();
															});
		}

        public void OnViewHideBegin(GameObject view)
        {
        }

        public void OnViewDismiss(GameObject view)
        {
            if (ViewPresentationManager.Instance != null)
            {
                ViewPresentationManager.Instance.Pop();
            }
		
            if(HUDStack.Instance != null)
                HUDStack.Instance.Remove(HUDStack.State.Hidden);
			
					_view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }
		
		public void SetSellItem(int itemId)
		{
			_item = AppItemList.Instance.LoadById(itemId);
		}
		
		public string GetImagePath()
		{
			// Without SetSellItem, the getters return empty strings or zero, and ConfirmSell does
			// nothing.
			if(_item == null)
			{
				return string.Empty;
			}
			
			return _item.CellBoardItem.thumbnail;
		}
		
		public string GetName()
		{
			if(_item == null)
			{
				return string.Empty;
			}
			
			return _item.BaseItem.name;
		}
		
		public int GetSellAmount()
		{
			if(_item == null)
			{
				return 0;
			}
			
			return _item.CellBoardItem.sellingPrice;
		}
		
		public bool CanSellItem()
		{
			if(_item == null)
			{
				return false;
			}
			
			return true;
		}
		
		public void ConfirmSell()
		{
			if(!CanSellItem())
				return;

			// The event is raised before the dialog hides, so subscribers act while this dialog is
			// still presented.
			OnConfirmSell();
			CloseDialog();
		}
		
		public void CloseDialog()
		{
			_view.GetComponent<Dialog>().Hide();
		}
	}
}
