/*
 * Runs the grocer popup, a paged collection of shop cells. As data provider it reports element
 * counts, the starting index and fixed cell sizes. When an element is set up, it loads the shop
 * model for that index and presents a GrocerElementViewController for the cell. ShowView reuses or
 * creates the popup, pushes the XPCurrency HUD state, and adds listeners that refresh the popup
 * text when storage changes or the storage view closes. OnViewDismiss reverses these steps, and
 * IsViewShown and IsViewDismissed track show-begin and dismissal.
 */
using UnityEngine;

using System;


using Belsavel.UI;

using Belsavel.Game;





namespace Belsavel.Game {
	public class GrocerViewController : ICollectionElementCallbackSubscriber, ICollectionViewDataProvider, ICollectionWrapViewDataProvider, IViewEventSubscriber, IViewShowBeginSubscriber, IViewDismissSubscriber {

		/// <summary>
		/// Set in ShowView's callback. Refresh, storage handlers, layout sizes and the anchor count
		/// all read it.
		/// </summary>
		private GrocerView _shopCollectionView;

		private IGrocerInventoryDataSource _datasource;

		private IGrocerInventoryDelegate _delegate;



		/// <summary>
		/// Starts with an empty handler, so raising it in DidStartClose works with no subscribers.
		/// </summary>
		public static event Action OnGrocerClosed = delegate {};



		public GrocerViewController(IGrocerInventoryDataSource grocerDatasource, IGrocerInventoryDelegate grocerDelegate)

		{	

			_datasource = grocerDatasource;

			_delegate = grocerDelegate;

		}

		

		public bool IsViewShown { get; private set; }

		public bool IsViewDismissed { get; private set; }

		

		public void OnPrevGrocerModel()

		{	

			_delegate.OnPrevGrocerModel();



		}

		

		public void OnNextGrocerModel()

		{	

			_delegate.OnNextGrocerModel();



		}

		

		public bool IsStorageOverCapacity()

		{

			return _datasource.IsStorageOverCapacity();

		}



		public int GetCurrentStorageCount()

		{

			return _datasource.GetCurrentStorageCount();

		}



		public int GetStorageCapacity()

		{

			return _datasource.GetStorageCapacity();

		}

		

		public bool ShouldShowStorageButton()

		{

			// The storage button is offered only when the data source has a storage cell
			// behaviour.
			return _datasource.GetStorageCellBehaviour() != null;

		}

		

		public bool ShouldShowCloseButton()

		{

			return _datasource.ShouldShowCloseButton;

		}



		public bool IsSingleElementCollection

		{

			get

			{

				// True for exactly one available shop. GetAllocatedElementsCount then returns 1,
				// which turns paging off.
				return _datasource.NumOfAvailableShops == 1;

			}

		}



		public void OpenStorageView()

		{

			if (_datasource.GetStorageCellBehaviour() != null) {



				StorageViewController viewController = new StorageViewController(_datasource.GetStorageCellBehaviour());

				StorageViewController.Present(viewController, ViewPresentation.Immediate);

				// Storage is presented immediately, then the popup is closed through its view.
				_shopCollectionView.OnCloseClicked();

			}

		}



		public static void Present(GrocerViewController controller, ViewPresentation type)

		{	

			ViewPresentationManager.Instance.Push(controller.ShowView, type);

		}



		public void ShowView()

		{						

			ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("GrocerPopup", delegate(ReusableView popup) {

				

				HUDStack.Instance.Push(HUDStack.State.XPCurrency);

				// Listeners are added on every showing and removed only in OnViewDismiss, so
				// showings and dismissals must pair or handlers are attached twice.
				AddListeners();



				_shopCollectionView = popup.GetComponent<GrocerView>();

				_shopCollectionView.Configure(this);



				popup.SubscribeToViewEvents(this);

				popup.Show();

			});

		}

		

		public void RefreshView()

		{

			_shopCollectionView.Refresh();

		}



		#region IViewEventSubscriber

		public void OnViewDismiss(GameObject view)

		{

            if (ViewPresentationManager.Instance != null) {

                ViewPresentationManager.Instance.Pop();

            }

            if (HUDStack.Instance != null) {

                HUDStack.Instance.Remove(HUDStack.State.XPCurrency);

            }

			RemoveListeners();

			view.GetComponent<ReusableView>().UnsubscribeToViewEvents(this);



			// The flags are updated last, after the HUD, listeners and subscription have been
			// released.
			IsViewShown = false;

			IsViewDismissed = true;

		}

		

		public void OnViewShowBegin(GameObject view)

		{

			IsViewShown = true;

			IsViewDismissed = false;

		}

		#endregion

		

		#region Listeners

		private void AddListeners()

		{

			_delegate.GrocerStorageUpdated += OnGrocerStorageModelUpdated;



			// A static event, so this controller stays referenced by it until RemoveListeners
			// runs.
			StorageViewController.OnStorageClosed += HandleOnStorageClosed;

		}



		private void RemoveListeners()

		{

			_delegate.GrocerStorageUpdated -= OnGrocerStorageModelUpdated;



			StorageViewController.OnStorageClosed -= HandleOnStorageClosed;

		}



		private void OnGrocerStorageModelUpdated()

		{

			_shopCollectionView.RefreshText();

		}

		#endregion

		

		public void DidStartClose()

		{

			// Raises the static event for every subscriber, whichever controller instance closes.
			OnGrocerClosed();

		}



		public void HandleOnStorageClosed()

		{

			OnGrocerStorageModelUpdated();

		}



		#region ICollectionViewDataProvider implementation

		

		public bool IsPagingAvailable()

		{

			// For example, a single shop gives 1 allocated element, so paging is unavailable;
			// several anchors give more than 1, so paging is available.
			return GetAllocatedElementsCount() > 1;

		}



		public void OnSetupElement (ICollectionViewElement element)

		{

			// The element's index is used directly as the data source's shop index.
			var newCellModel = _datasource.LoadGrocerModel(element.Index);



			GrocerElementView elementView = element as GrocerElementView;

			// A new element controller is built on every setup, and OnCleanupElement does nothing
			// with it.
			GrocerElementViewController grocerElementController = new GrocerElementViewController(newCellModel, elementView);

			GrocerElementViewController.Present(grocerElementController);

		}



		public void OnCleanupElement (ICollectionViewElement element)

		{

		}

		

		public int GetAllocatedElementsCount()

		{

			if (IsSingleElementCollection) {

				return 1;

			}

			// With several shops, the number of allocated elements equals the number of animation
			// anchors, not the number of shops.
			return _shopCollectionView.AnimationAnchors.Length;

		}

		

		public int GetStartingElementIndex()

		{

			// CurrentShopIndex is treated as one-based; for example, 3 gives a starting element
			// index of 2.
			return _datasource.CurrentShopIndex - 1;

		}	

		

		public int GetElementsCount()

		{

			return _datasource.NumOfAvailableShops;

		}

		

		public string GetElementName(int index)

		{

			// Every element uses the same cell name, whatever its index.
			return "GrocerCell";

		}



		public string GetStandinName(int index)

		{

			return "-----------";

		}



		public Size GetElementSize(int index)

		{

			// Size and minimum size both use the layout's cell size, and both flexible values are
			// 0, so every cell has a fixed size.
			return new Size(_shopCollectionView.Layout.cellSize.x, _shopCollectionView.Layout.cellSize.y);

		}



		public Size GetElementMinSize(int index)

		{

			return new Size(_shopCollectionView.Layout.cellSize.x, _shopCollectionView.Layout.cellSize.y);

		}



		public int GetElementFlexibleWidth(int index)

		{

			return 0;

		}



		public int GetElementFlexibleHeight(int index)

		{

			return 0;

		}

		#endregion

	}



}
