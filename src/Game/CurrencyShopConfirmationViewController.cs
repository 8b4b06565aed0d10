/*
 * Shows the post-purchase confirmation dialog with the purchased item's image and amount. Present
 * queues ShowView on the ViewPresentationManager. ShowView creates a dialog, configures it from
 * the stored path, amount and favor flag, and subscribes for dismissal. On dismiss it pops the
 * presentation queue, tells the owning item controller the confirmation closed, and unsubscribes.
 */
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// The confirmation view controller that gets shown after a user has confirmed and accepted a store deal and it was purchased
	/// correctly.
	/// </summary>
	public class CurrencyShopConfirmationViewController : IViewEventSubscriber, IViewDismissSubscriber
	{
		private string _itemImagePath;
		private int _itemAmount;
		private bool _isFavor;

		private CurrencyShopItemViewController _itemViewController;


		public CurrencyShopConfirmationViewController (string itemImagePath, int itemAmount, bool isFavor, CurrencyShopItemViewController controller) {
			_itemImagePath = itemImagePath;
			_itemAmount = itemAmount;
			_isFavor = isFavor;
			_itemViewController = controller;
		}

		public CurrencyShopConfirmationViewController () {
		}
		
		public static void Present(CurrencyShopConfirmationViewController controller, ViewPresentation type)
		{
			Singleton<ViewPresentationManager>.Instance.Push(
				controller.ShowView, type
				);
		}
		
		void ShowView()
		{
			// Create is used rather than ReuseOrCreate, so each presentation builds a new dialog
			// instance.
			ViewManagerExtensions.Create<Dialog>(ViewManagerRegistry.MainViewManager, "CurrencyShopConfirmationDialog",
				(dialog) => {
					CurrencyShopConfirmationView shopConfirmation = dialog.GetComponent<CurrencyShopConfirmationView>();
					var data = new CurrencyShopConfirmationViewConfig {
						itemImagePath = _itemImagePath,
						itemAmount = _itemAmount,
						isFavor = _isFavor
					};
					shopConfirmation.Configure(data);
					
					dialog.SubscribeToViewEvents(this);
					dialog.Show();
				}
				);
		}
		
		public void OnViewDismiss(GameObject view)
		{
			// Popping lets the presentation manager move on to its next queued view, matching the
			// Push in Present.
			if (Singleton<ViewPresentationManager>.Instance != null)
			{
				Singleton<ViewPresentationManager>.Instance.Pop();
			}
			
			// The item controller forwards this to its CurrencyShopViewController through
			// PurchaseConfirmClosed.
			_itemViewController.PurchaseConfirmClosed(); // Bubble down to _parentController
			view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
		}

	}
}
