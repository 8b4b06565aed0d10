/*
 * Drives the repair dialog for a ResourceShopBehaviour and acts as the delegate of a pool of part
 * cell controllers, indexed into PartsForRepair. Present queues ShowView, which creates the
 * dialog, pushes the Currency HUD state and configures the view. The view's show-begin event
 * supplies the parts container and fills the pool. A successful buy-all refreshes the pool and the
 * view, and a failed one shows a message. A successful repair closes the dialog. Dismissal clears
 * the pool, pops the presentation, removes the HUD state and unsubscribes.
 */
using UnityEngine;



using Belsavel.UI;

using Belsavel.Game;





namespace Belsavel.Game {
	public class GrocerRepairViewController :

		IViewControllerPoolDelegate<PartsNeededItemViewController>, IViewEventSubscriber, IViewDismissSubscriber {



		private GrocerRepairView _repairView;

		private ResourceShopBehaviour _behaviour;

		/// <summary>
		/// Null until InitializeItemViews. MakePoolableViewController reads it, so the pool must
		/// not create cells before the view starts showing.
		/// </summary>
		private RectTransform _partsContainer;

		private ViewControllerPool<PartsNeededItemViewController> _partsNeededViewControllerPool;



		public GrocerRepairViewController(ResourceShopBehaviour behaviour)

		{	

			_behaviour = behaviour;

			_partsNeededViewControllerPool = new ViewControllerPool<PartsNeededItemViewController>(this);



		}



		public bool NeedsParts

		{

			get

			{

				return _behaviour.NeedsParts;

			}

		}



		public bool NeedsOnlyCurrency

		{

			get

			{

				return _behaviour.PartsForRepair.NeedsOnlyCurrency;

			}

		}



		public int BuyAllCost

		{

			get

			{

				return _behaviour.BuyAllCost;

			}

		}



		public static void Present(GrocerRepairViewController controller, ViewPresentation type)

		{

			ViewPresentationManager.Instance.Push(controller.ShowView, type);

		}



		private void ShowView()

		{

			ViewManagerRegistry.MainViewManager.Create<Dialog>("GrocerRepairDialog", delegate(Dialog dialog) {



				HUDStack.Instance.Push(HUDStack.State.Currency);



				_repairView = dialog.GetComponent<GrocerRepairView>();

				_repairView.Configure(this);



				dialog.SubscribeToViewEvents(this);

				dialog.Show();

			});

		}



		/// <summary>
		/// The pool is refreshed first so the cells match the current parts list. Reconfiguring
		/// then updates the buttons and the buy-all cost.
		/// </summary>
		private void Refresh()

		{

			_partsNeededViewControllerPool.Refresh();

			_repairView.Configure(this);

		}



		#region IViewControllerPoolDelegate implementation



		public PartsNeededItemViewController MakePoolableViewController (int index)

		{

			// The index is expected within 0..PoolCount-1, where PoolCount is the length of
			// PartsForRepair.
			return new PartsNeededItemViewController(_partsContainer.gameObject, _behaviour.PartsForRepair[index], "GrocerPartsNeededItemCell");

		}



		public void RefreshPoolableViewController (PartsNeededItemViewController viewController, int index)

		{

			viewController.Part = _behaviour.PartsForRepair[index];

			viewController.Refresh();



		}



		public int PoolCount {

			get {

				return _behaviour.PartsForRepair.Count;

			}

		}

		#endregion

		

		#region IViewEventSubscriber

		public void OnViewDismiss(GameObject view)

		{

			// The pool is cleared before the view reference is dropped.
			_partsNeededViewControllerPool.Clear();



			if (ViewPresentationManager.Instance != null) {

				ViewPresentationManager.Instance.Pop();

			}

			if (HUDStack.Instance != null) {

				HUDStack.Instance.Remove(HUDStack.State.Currency);

			}

			// After dismissal, CloseDialog and Refresh have no view to use until ShowView runs
			// again.
			_repairView = null;

			view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);

		}

		#endregion

		

		#region UI callback



		public void InitializeItemViews(RectTransform partsContainer)

		{

			_partsContainer = partsContainer;

			_partsNeededViewControllerPool.Refresh();

		}



		public void CloseDialog()

		{

			_repairView.GetComponent<Dialog>().Hide();

		}



		public void OnBuyAll()

		{

			if (_behaviour.BuyAllParts()) {

				Refresh();

			} else {

				// Any false result from BuyAllParts leads to the not-enough-favor message.
				MessageViewController vc = new MessageViewController(

					AppSharedStrings.FailMessageTitle,

					AppSharedStrings.FailMessageBodyNotEnoughFavor

				);

				MessageViewController.Present(vc, ViewPresentation.Immediate);

			}

		}



		public void OnRepair()

		{

			// On a false result the dialog stays open.
			if (_behaviour.RepairItem()) {

				CloseDialog();

			}

		}

		

		public void OnShowPartInfo()

		{

			PartsInfoViewController.Present(new PartsInfoViewController(), ViewPresentation.Immediate);

		}

		#endregion

	
	}

}
