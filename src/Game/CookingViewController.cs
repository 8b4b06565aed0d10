/*
 * Holds the logic of the cooking dialog for a list of crafts and one selected index, where -1
 * means none. Present queues ShowView with the presentation manager. ShowView creates the dialog,
 * configures CookingView and subscribes to its events. On show begin, the view hands over its
 * collection view and ingredient container. Refresh then rebuilds the part list, reconfigures the
 * view and refreshes the ingredient pool, which uses this class as its delegate. Cook and learn
 * call caller-supplied delegates with the craft id. Buying parts spends favor points. Fetching a
 * missing ingredient opens a grocer or points the camera at a board appliance. Dismissal undoes
 * the HUD, presentation and listener setup.
 */
using System;
using System.Collections.Generic;
using Belsavel.Actions;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Crafting;
using Belsavel.Items;
using Belsavel.Shop;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
  public class CookingViewController : IViewControllerPoolDelegate<CookingIngredientViewController>, IViewEventSubscriber, IViewShowBeginSubscriber, IViewDismissSubscriber
  {
    private CookingView _cookingView;
    private RectTransform _ingredientContainer;
    private CookingCollectionViewController _collectionViewController;
    private ViewControllerPool<CookingIngredientViewController> _ingredientViewControllerPool;
    /// <summary>
    /// Indexed by SelectedCraftIndex; the index is also passed to the collection controller.
    /// </summary>
    private List<AppCraftMessage> _craftList;
    /// <summary>
    /// One ConstructablePart per part of the selected craft, rebuilt on every Refresh. It backs the
    /// buy-now cost, purchase and missing-part lookup.
    /// </summary>
    private ConstructablePartList _partsForCooking;
    private Action _onDismissAction;
    /// <summary>
    /// Each delegate receives a craft id and returns success. Only the learn result is acted on.
    /// </summary>
    private Func<int, bool> _StartCraftDelegate;
    private Func<int, bool> _LearnCraftDelegate;
    /// <summary>
    /// Set when the dialog closes to reveal an appliance. The camera-undo handler reads it to
    /// decide whether to move to _sourceCellTransform.
    /// </summary>
    private bool _showMissingIngredientSourceAppliance = false;
    private Transform _sourceCellTransform;

    public bool ShouldShowCloseButton { get; private set; }
    public bool IsViewShown { get; private set; }
    public bool IsViewDismissed { get; private set; }
    public int SelectedCraftIndex { get; private set; }
    /// <summary>
    /// Indexes the list directly, so it needs a selection: with -1 it throws an out-of-range
    /// exception. Callers check IsCraftSelected first, or run only after one exists.
    /// </summary>
    int SelectedCraftId { get { return _craftList [SelectedCraftIndex].BaseCraft.craftId; } }
    public bool IsCraftSelected 
    { 
      get { return SelectedCraftIndex != -1; } 
    }

    #region public

    /// <summary>
    /// initialIndex defaults to -1, so the dialog opens with no recipe chosen. onDismissAction is
    /// invoked unguarded on dismissal, so it must not be null.
    /// </summary>
    public CookingViewController(List<AppCraftMessage> craftList, Func<int, bool> startCraftDelegate, Func<int, bool> learnDelegate, Action onDismissAction, int initialIndex = -1, bool shouldShowCloseButton = true)
    {
      _craftList = craftList;
      _StartCraftDelegate = startCraftDelegate;
			_LearnCraftDelegate = learnDelegate;
      _onDismissAction = onDismissAction;
      SelectedCraftIndex = initialIndex;
			ShouldShowCloseButton = shouldShowCloseButton;

      _partsForCooking = new ConstructablePartList ();

      _ingredientViewControllerPool = new ViewControllerPool<CookingIngredientViewController> (this);
      // The handler unsubscribes itself after its first call, so only the first camera-undo event
      // after construction is observed.
      GameActionZoomToPosition.CameraUndoZoomedToPositionFinished += CameraUndoZoomedToPositionFinished;
    }

    public static void Present(CookingViewController controller, ViewPresentation type)
    {
      // Pushes ShowView rather than calling it, so the presentation manager decides when the
      // dialog is built.
      Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
    }

    #endregion

    #region private

    private void ShowView()
    {
      ViewManagerRegistry.MainViewManager.Create<Dialog> (
        "CookingDialog",
        (dialog) => 
          {
            // Needs to come before show or else viewReauested might not be called in time
            Singleton<HUDStack>.Instance.Push(HUDStack.State.Currency);

            // The view is configured before Show, so Configure runs while no ingredient container
            // is set yet.
            _cookingView = dialog.GetComponent<CookingView>();
            _cookingView.Configure(this);
            dialog.SubscribeToViewEvents(this);  
            dialog.Show();
          }
      );
      
      // Runs right after Create is called, so the grocer-closed listener is registered even before
      // the dialog callback fires.
      AddListeners();
    }

    private void Refresh()
    {
      // Parts are rebuilt before Configure, because the view reads CanPerformCraft and
      // GetCraftPerformCost from the current selection.
      RebuildPartsForCooking ();

      _cookingView.Configure (this);
      // Needs _ingredientContainer, which PresentIngredientViewControllers sets, because
      // MakePoolableViewController parents new items under it.
      _ingredientViewControllerPool.Refresh();
    }
    #endregion


    #region IViewShowBeginSubscriber implementation

    public void OnViewShowBegin (GameObject view)
    {
      IsViewShown = true;
      IsViewDismissed = false;
    }
    #endregion

    #region IViewDismissSubscriber implementation

    public void OnViewDismiss (GameObject view)
    {
      // The pool is cleared before the dialog stack is popped, so no ingredient views outlive the
      // dialog.
      _ingredientViewControllerPool.Clear ();
      
      // Initial construction then shop opened results in an already empty dialog stack, so make sure not null
      if (Singleton<ViewPresentationManager>.Instance != null)
      {
        Singleton<ViewPresentationManager>.Instance.Pop();
      }

      // Singleton<X> returns null once the object has been destroyed. Make sure not null.
      if (Singleton<HUDStack>.Instance != null)
      {
        Singleton<HUDStack>.Instance.Remove(HUDStack.State.Currency);
      }

      // Cleared before the dismiss callback, so a PerformCraft reaching this controller afterwards
      // would find no delegate.
      _StartCraftDelegate = null;
      _onDismissAction ();

      view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
      // Matches AddListeners in ShowView, so grocer closings after dismissal no longer refresh
      // this controller.
      RemoveListeners();

      IsViewShown = false;
      IsViewDismissed = true;
    }

    private void AddListeners()
    {
      GrocerViewController.OnGrocerClosed += HandleOnGrocerClosed;
    }

    private void RemoveListeners()
    {
      GrocerViewController.OnGrocerClosed -= HandleOnGrocerClosed;
    }

		void OnDestroy()
		{
		}

    void HandleOnGrocerClosed ()
    {
      // Refreshes after the grocer closes, so parts bought there show in the view's ingredient
      // state and cost. The collection is then told too.
      Refresh();
      _collectionViewController.HandleOnGrocerClosed ();
    }

    void CameraUndoZoomedToPositionFinished ()
    {
      Debug.Log("CameraUndoZoomedToPositionFinished");
      // The flag is true only after ShowMissingIngredientSourceAppliance closed the dialog. The
      // camera moves once, then the flag resets.
      if (_showMissingIngredientSourceAppliance) 
      {
        MoveToSourceCell ( _sourceCellTransform);
        _showMissingIngredientSourceAppliance = false;
      }
      GameActionZoomToPosition.CameraUndoZoomedToPositionFinished -= CameraUndoZoomedToPositionFinished;
    }

    #endregion

    #region IViewControllerPoolDelegate implementation

    public CookingIngredientViewController MakePoolableViewController(int index)
    {
      // Items map one-to-one to the selected craft's parts, so index runs from 0 to PoolCount - 1.
      return new CookingIngredientViewController (_ingredientContainer.gameObject, _craftList [SelectedCraftIndex].BaseCraft.parts [index]);
    }

    public void RefreshPoolableViewController(CookingIngredientViewController viewController, int index)
    {
      viewController.Part = _craftList [SelectedCraftIndex].BaseCraft.parts [index];
      viewController.Refresh();
    }

    public int PoolCount  
    { 
      get 
      { 
        // Returns 0 with no selection, so the pool creates no ingredient items. This matches the
        // hidden recipe panel.
        if (SelectedCraftIndex != -1) 
        {
          return _craftList [SelectedCraftIndex].BaseCraft.parts.Count;
        }

        return 0;
      }
    }

    #endregion

    private void RebuildPartsForCooking()
    {
      _partsForCooking.Clear ();
      // Left empty when nothing is selected, so the summed cost is 0 and no parts are missing.
      if (SelectedCraftIndex != -1 ) {
        List<CraftPartMessage> parts = _craftList [SelectedCraftIndex].BaseCraft.parts;
        foreach (CraftPartMessage craftPart in parts) {
          // Each part is built from the item id and required quantity, for example item 12 × 2.
          ConstructablePart part = ConstructablePartFactory.GetFactory ().MakeConstructablePart (craftPart.itemId, craftPart.quantity);
          _partsForCooking.Add (part);
        }
      }
    }
    #region callbacks

    public void OnCraftTapped(int craftIndex)
    {
      // Changing the selection rebuilds the parts and redraws the view and pool for the new craft.
      SelectedCraftIndex = craftIndex;
      Refresh ();
    }

    #endregion

    public void PresentCollectionViewController(CookingCollectionView view)
    {
			_collectionViewController = new CookingCollectionViewController(view, _craftList, this);
      CookingCollectionViewController.Present(_collectionViewController);
    }

    public void PresentIngredientViewControllers(RectTransform ingredientContainer)
    {
      _ingredientContainer = ingredientContainer;
      // This first Refresh is what populates the ingredient pool for the shown dialog.
      Refresh();
    }

    public bool CanPerformCraft()
    {
      if (IsCraftSelected) {
        AppCraftMessage selectedCraft = _craftList [SelectedCraftIndex];
        // The craft decides whether the player currently has what it needs; the view uses this to
        // pick the have or need panel.
        return selectedCraft.CanCraft ();
      }
      return false;
    }

    public bool IsKnownRecipe()
    {
      // Unlike the other queries it does not check for a selection, so it may be called only when
      // IsCraftSelected is true.
      return Singleton<DiscoveryManager>.Instance.IsKnownRecipe (SelectedCraftId);
    }

    public bool IsMixedIngredientCraft()
    {
      if (IsCraftSelected) {
        AppCraftMessage selectedCraft = _craftList [SelectedCraftIndex];
        return selectedCraft.IsMixedIngredientCraft ();
      }
      return false;
    }

    public int GetDiscoveryCost()
    {
      // Returns 0 when there is no selection, the recipe is already known, or no discovery craft
      // exists.
      AppCraftMessage discoveryCraft = GetValidDiscoveryCraft();
      if (discoveryCraft == null) {
        return 0;
      }
     
      return discoveryCraft.BaseCraft.cost;
    }

    public int GetDiscoveryTime()
    {
      AppCraftMessage discoveryCraft = GetValidDiscoveryCraft();
      if (discoveryCraft == null) {
        return 0;
      }

      // The maturity value is what the view formats as the learning time.
      return discoveryCraft.BaseCraft.maturity;
    }

    AppCraftMessage GetValidDiscoveryCraft() 
    {
      if (IsCraftSelected) {
        // A known recipe needs no discovery, so null is returned and the cost and time read 0.
        bool isRecipeKnown = Singleton<DiscoveryManager>.Instance.IsKnownRecipe (SelectedCraftId);
        if (isRecipeKnown) {
          return null;
        }

        return Singleton<DiscoveryManager>.Instance.DiscoveryCraftForRecipe (SelectedCraftId);
      }

      return null;
    }

    public int GetCraftPerformCost()
    {
      int cost = 0;
      // Sums each part's BuyNowFavorCost. Parts with a cost of 0 add nothing, and an empty list
      // gives 0.
      foreach (ConstructablePart part in _partsForCooking) {
        cost += part.BuyNowFavorCost;
      }

      return cost;
    }

    public void PerformCraft()
    {
      // The delegate's result is ignored, and the dialog closes whether or not the craft started.
      _StartCraftDelegate (this.SelectedCraftId);
      DismissDialog ();
    }

    public void PurchasePartsForCraft()
    {
      int cost = GetCraftPerformCost();
      // The affordability check comes first, so the not-enough-favor message appears without
      // attempting a spend. A spend that fails after a successful check does nothing visible.
      bool canAfford = Singleton<CurrencyManager>.Instance.CheckIfUserCanAfford (cost, CurrencyManager.CurrencyType.FAVORPOINTS);
      if (canAfford) {
        bool successful = Singleton<CurrencyManager>.Instance.SpendCurrency (cost, CurrencyManager.CurrencyType.FAVORPOINTS);
        if (successful) {

          // Mixed crafts are reported as MIXING and all others as COOKING.
          int eventSource = AppBuyAllItemsChangeEventSource.COOKING;

          if (IsMixedIngredientCraft ()) {
            eventSource = AppBuyAllItemsChangeEventSource.MIXING;
          }

          BuyAllItemsChangeEventMessage changeEvent = new BuyAllItemsChangeEventMessage (eventSource);
          changeEvent.itemIds = new List<int> ();
          changeEvent.quantities = new List<int> ();

          foreach (ConstructablePart part in _partsForCooking) {
            // itemIds and quantities are parallel lists: entry i of each describes one purchased
            // item.
            foreach (ItemMessage itemMessage in part.PurchaseItemList) {
              changeEvent.itemIds.Add (itemMessage.itemId);
              changeEvent.quantities.Add (itemMessage.quantity);
            }
            // Items are granted after the part's purchase list is recorded, for each part in turn.
            part.GrantAll ();
          }
          Singleton<ChangeEventController>.Instance.AddChangeEvent (changeEvent);

          // After granting, Refresh re-evaluates CanPerformCraft, so the view normally switches
          // from the need panel to the cook, mix or learn buttons.
          Refresh ();
          _collectionViewController.Refresh(false);
        }
      } else {
        MessageViewController mvc = new MessageViewController (AppSharedStrings.FailMessageTitle, AppSharedStrings.FailMessageBodyNotEnoughFavor, "MessageDialog", null, null, null, null);
        MessageViewController.Present (mvc, ViewPresentation.Immediate);
      }
    }

    public void GetMissingIngredient()
    {
      List<ConstructablePart> missingParts = _partsForCooking.GetMissingParts ();
      if (!missingParts.IsEmpty ()) 
      {
        //Sort the list so we get the highest maturity first
        List<AppItemMessage> itemListForMissingIngredients = new List<AppItemMessage> ();

        foreach (ConstructablePart part in missingParts) {
          AppItemMessage missingItem = Singleton<AppItemList>.Instance.LoadById (part.PartId);
          itemListForMissingIngredients.Add (missingItem);  
        }
        itemListForMissingIngredients.Sort ((x, y) => 
          {
            IngredientItemMessage xIngredient = x.IngredientItem;
            IngredientItemMessage yIngredient = y.IngredientItem;
            // Items without ingredient data sort after real ingredients, and ingredients sort by
            // descending BuildMaturity. For example, maturities 60 and 300 order 300 first.
            if (!x.IsIngredient || xIngredient == null) {
              return (!y.IsIngredient || yIngredient == null) ? 0 : 1;
            }
            if (!y.IsIngredient || yIngredient == null) {
              return -1;
            }

            if (xIngredient.BuildMaturity < yIngredient.BuildMaturity) {
              return 1;
            } else if (xIngredient.BuildMaturity > yIngredient.BuildMaturity) {
              return -1;
            } else {
              return 0;
            }
          }
        );
      
        _showMissingIngredientSourceAppliance = false;
        
        // Only the head of the sorted list is acted on; the other missing ingredients are ignored
        // on this tap.
        AppItemMessage missingItemMessage = itemListForMissingIngredients.GetFirst ();
        int missingItemId = missingItemMessage.ItemId;
        int storageCellType = BoardStorageManager.Instance.GetStorageTypeForItem (missingItemId);
        StorageCellBehaviour storageCell = BoardStorageManager.Instance.GetStorageCellForType (storageCellType);
        // The grocer item id comes from the storage cell for the item's storage type, not from the
        // item id directly.
        int grocerItemId = storageCell.GetMoreItemId (missingItemId);

        if (GrocerInventoryModel.IsItemInGrocers (grocerItemId)) {

          // Items the grocer sells go to the grocer dialog. The grocer-closed listener later
          // refreshes this dialog.
          OpenGrocerDialogForItem (missingItemMessage);

        } else {
          // Uses the ingredient type mask to find a board appliance; an item without ingredient
          // data finds none.
          AppCellMessage cellMessage = missingItemMessage.IngredientItem == null ? null : Singleton<AppBoard>.Instance.GetCellWithApplianceType (missingItemMessage.IngredientItem.IngredientTypeMask);
          if (cellMessage != null) {
            ShowMissingIngredientSourceAppliance (Cell.GetCellWithCellId (cellMessage.BaseCell.cellId).transform);
          } else {
            MessageViewController dialog = new MessageViewController (AppSharedStrings.FailMessageTitle, AppSharedStrings.FailMessageBodySourceNotFoundForIngredients , "MessageDialog", null, null, null, null);
            MessageViewController.Present (dialog, ViewPresentation.Immediate);
          }
        }
      } else {
        // With nothing missing, the view is just redrawn, which can reveal the cook buttons.
        Refresh ();
      }
    }

    void OpenGrocerDialogForItem (AppItemMessage missingItem)
    {
      GrocerInventoryModel grocerInventoryModel = new GrocerInventoryModel (missingItem.ItemId);
      // An unbuilt grocer gets a message that names the grocer cell's item and the missing
      // ingredient, instead of the shop.
      if (grocerInventoryModel.IsCurrentGrocerBuilt) {
        GrocerViewController controller = new GrocerViewController (grocerInventoryModel, grocerInventoryModel);
        GrocerViewController.Present (controller, ViewPresentation.Immediate); 
      } else {
        Cell missingItemGrocerCell = Cell.GetCellWithCellId (grocerInventoryModel.CurrentGrocerCellId);
        string missingItemBodyMessage = string.Format (AppSharedStrings.FailMessageBodyRepairGrocerForIngredients, missingItemGrocerCell.item.Name, missingItem.BaseItem.name); 
        
        MessageViewController dialog = new MessageViewController (AppSharedStrings.FailMessageTitle, missingItemBodyMessage, "MessageDialog", null, null, null, null);
        MessageViewController.Present (dialog, ViewPresentation.Immediate);
      }
    }

    void ShowMissingIngredientSourceAppliance (Transform cellTransform)
    {
      // The dialog is dismissed first. The camera move waits for the camera-undo event, which
      // consumes the flag and transform set here.
      DismissDialog ();

      _showMissingIngredientSourceAppliance = true;
      _sourceCellTransform = cellTransform;

    }

    void MoveToSourceCell (Transform transform)
    {
      GameActionHighlightTransform highlightGameAction = new GameActionHighlightTransform (transform, true);
      GameActionCenterCameraOnTransform focusAction = new GameActionCenterCameraOnTransform (transform);
      // The camera is centred on the cell before the highlight runs, although both actions are
      // created up front.
      focusAction.Execute ();
      highlightGameAction.Execute();
    }

    public void LearnTapped()
    {
      bool success = _LearnCraftDelegate (SelectedCraftId);
      // A failed learn keeps the dialog open, so the player stays on the recipe.
      if (success) {
        DismissDialog ();
      }
    }

    public void DismissDialog()
    {
      // Hides the Dialog on the view's object. Both cook and learn paths and the appliance path
      // close the dialog through here.
      _cookingView.GetComponent<Dialog>().Hide();
    }

  }
}
