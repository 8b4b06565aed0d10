/*
 * Coordinates the shop slider. Present queues ShowView with ViewPresentationManager; ShowView
 * reuses or creates the "ShopSlider" view, adds listeners and configures ShopView, whose
 * show-begin callback then asks this controller to build the category and item collection
 * controllers. Category taps swap the item list, and item taps start the matching placement path
 * for ground, wall, wall decoration or an ordinary cell. Edit-mode and camera events switch the
 * view between edit and idle animations, with _inGameEditMode recording whether an edit mode is
 * active. Showing enables BoardDesignMode, hiding restores LocalBoardMode, and dismissal pops the
 * presentation and removes the listeners.
 */
using System.Collections.Generic;
using UnityEngine;

using Belsavel.Events;
using Belsavel.UI;

using Belsavel.Core;
using Belsavel.CellBoard;
using Belsavel.GameModes;
using Belsavel.CameraTools;

using Belsavel.Actions;

namespace Belsavel.Game
{
public class ShopViewController : IViewEventSubscriber, IViewShowBeginSubscriber, IViewHideBeginSubscriber, IViewDismissSubscriber
{
    /// <summary>
    /// Copied from the category slot list when the controller is constructed.
    /// </summary>
    List<AppCategorySlotMessage> _categoryList =
        new List<AppCategorySlotMessage>(Singleton<AppCategorySlotList>.Instance.CategorySlots);

    private ReusableView _reusableView;
    private ShopItemCollectionViewController _shopItemCollectionViewController;
    private ShopCategoryCollectionViewController _shopCategoryCollectionViewController;
    private ShopView _shopView;

    private int _selectedCategoryIndex;
    private int _initialItemIndex;
    
    private const int kFeaturedCategoryIndex = 0;

    private bool _inGameEditMode;

    /// <summary>
    /// By default the featured category (index 0) opens with no highlighted item.
    /// </summary>
    public ShopViewController(int selectedCategoryIndex = kFeaturedCategoryIndex, int initialItemIndex = 0, bool showHighlightArrow = false)
    {
        _selectedCategoryIndex = selectedCategoryIndex;
        _initialItemIndex = initialItemIndex;
        ShowHighlightArrow = showHighlightArrow;
    }

    List<AppItemMessage> ShopItemList
    {
        get
        {
            // Recomputed on every read from the selected category; a negative index yields an
            // empty list.
            if(_selectedCategoryIndex >= 0)
            {
                return Singleton<AppCategorySlotList>.Instance.GetShopItemsForCategorySlot(_selectedCategoryIndex);
            }
            else
            {
                return new List<AppItemMessage>();
            }
        }
    }

    public int SelectedCategoryIndex
    {
        get { return _selectedCategoryIndex; }
    }

    public int InitialItemIndex
    {
        get { return _initialItemIndex; }
    }

    public bool ShowHighlightArrow { get; set; }

    #region Presentation of the Shop View Casted As Slide

    public static void Present(ShopViewController controller, ViewPresentation type)
    {
        Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
    }

    void ShowView()
    {
        ViewManagerExtensions.ReuseOrCreate<ReusableView>(ViewManagerRegistry.MainViewManager, "ShopSlider",
        reusableView =>
        {
            // Listeners are added on each show callback and removed only in OnViewDismiss, so
            // every show must be matched by a dismiss or handlers are added twice.
            AddListeners();

            _reusableView = reusableView;
            _shopView = _reusableView.GetComponent<ShopView>();
            _shopView.Configure(this);
            _reusableView.SubscribeToViewEvents(this);
            _reusableView.Show();
        });
    }

    private void AddListeners()
    {
        EditableItemEditMode.OnCellEditModeEntered += BeginViewEdit;
        GroundEditMode.OnGroundEditModeEntered += BeginViewEditGround;
        WallEditMode.OnWallEditModeEntered += BeginViewEditWall;

        BoardManager.OnCellAddedToBoard += RefreshItemElement;
        BoardManager.OnCellRemovedFromBoard += RefreshItemElement;
        BoardWallFeature.OnWallDecoAddedToBoard += RefreshItemElement;
        BoardWallFeature.OnWallDecoRemovedFromBoard += RefreshItemElement;
        CameraController.OnCamerMoveStarted += BeginCameraMove;
        CameraController.OnCamerMoveEnded += EndCameraMove;

        Messenger.AddListener(global::Messenger.MessageType.CellReenterEditMode, this.HandleReenterEdit);
    }

    private void RemoveListeners()
    {
        // Also removes the WillLeave handlers that the BeginViewEdit methods add; removing a
        // handler that is not subscribed has no effect.
        EditableItemEditMode.OnCellEditModeEntered -= BeginViewEdit;
        EditableItemEditMode.OnCellEditModeWillLeave -= BeginViewIdle;

        GroundEditMode.OnGroundEditModeEntered -= BeginViewEditGround;
        GroundEditMode.OnGroundEditModeWillLeave -= BeginViewIdleGround;

        WallEditMode.OnWallEditModeEntered -= BeginViewEditWall;
        WallEditMode.OnWallEditModeWillLeave -= BeginViewIdleWall;

        BoardManager.OnCellAddedToBoard -= RefreshItemElement;
        BoardManager.OnCellRemovedFromBoard -= RefreshItemElement;
        BoardWallFeature.OnWallDecoAddedToBoard -= RefreshItemElement;
        BoardWallFeature.OnWallDecoRemovedFromBoard -= RefreshItemElement;
        CameraController.OnCamerMoveStarted -= BeginCameraMove;
        CameraController.OnCamerMoveEnded -= EndCameraMove;

        Messenger.RemoveListener(Messenger.MessageType.CellReenterEditMode, this.HandleReenterEdit);
    }

    private void RefreshItemElement(IEditableItem editableItem)
    {
        // The item collection controller exists only after the view's show-begin callback has run.
        _shopItemCollectionViewController.RefreshElementWithItemId(editableItem.ItemId);
    }

    public void CloseSlider()
    {
        // Clearing _reusableView makes a second call do nothing.
        if (_reusableView != null)
        {
            _reusableView.Hide();
            _reusableView = null;
        }
    }

    public void PresentCategoryCollectionViewController(ShopCategoryCollectionView categoryCollectionView)
    {
        _shopCategoryCollectionViewController = new ShopCategoryCollectionViewController(categoryCollectionView, _categoryList, this);
        _shopCategoryCollectionViewController.ReloadData();
    }

    public void PresentItemCollectionViewController(ShopItemCollectionView itemCollectionView)
    {
        _shopItemCollectionViewController = new ShopItemCollectionViewController(itemCollectionView, this);
        _shopItemCollectionViewController.RefreshShopItemList(ShopItemList);
    }

    private void MarkSeenItems(int categoryIndex)
    {
        // The featured category is skipped; for any other index every item currently listed is
        // marked seen. The list comes from _selectedCategoryIndex, so this must run before that
        // index changes.
        if (categoryIndex == kFeaturedCategoryIndex)
            return;
        foreach (var shopItem in ShopItemList)
            SeenFlagManager.MarkSeen(shopItem.BaseItem.itemId.ToString(), SeenFlagType.Item);
    }

    public void OnCategoryTapped(int categoryIndex)
    {
        // Leaving a category marks its items seen; tapping the same category again only requests
        // the list again.
        if (_selectedCategoryIndex != categoryIndex)
        {
            MarkSeenItems(_selectedCategoryIndex);
        }
        _selectedCategoryIndex = categoryIndex;
        _shopItemCollectionViewController.RefreshShopItemList(ShopItemList);

        // Switching category while an edit mode is active disables the current game mode and
        // clears the flag.
        if (_inGameEditMode)
        {
            GameModeManager.Instance.DisableCurrentGameMode();
            _inGameEditMode = false;
        }
    }

    public void OnItemTapped(int itemId)
    {
        // Item kinds are checked in order ground, wall, wall decoration, then ordinary cell; each
        // path does nothing while its edit mode is already active, so another tap during placement
        // is ignored.
        var itemData = AppItemMessage.LoadById(itemId);
        if (itemData.CellBoardItem.IsGround)
        {
            if (!GameMode.IsActive(typeof(GroundEditMode)))
                BoardCellFactory.Instance.EnterGroundEditModeWithId(itemId);
        }
        else if(itemData.CellBoardItem.IsWall)
        {
            if (!GameMode.IsActive(typeof(WallEditMode)))
                EventManager.BroadcastEvent(new EnterWallEditModeEvent(itemId));
        }
        else if (itemData.CellBoardItem.IsWallDeco)
        {
            if (!GameMode.IsActive(typeof(EditableItemEditMode)))
            {
                EventManager.BroadcastEvent(new InstantiateWallDecoItemEvent(itemId, InitializeEditableItem));
            }
        }
        else if (!GameMode.IsActive(typeof(EditableItemEditMode)))
            if (BoardCellFactory.Instance != null)
                BoardCellFactory.Instance.CreateCell(itemId, cell =>
                {
                    // A new cell enters edit mode at once and the camera centers on it; without a
                    // BoardCellFactory instance nothing is created.
                    var cellEditModeHandler = cell.gameObject.GetOrAddComponent<CellEditModeHandler>();
                    cellEditModeHandler.EnterEditMode();
                    var centerCameraAction = new GameActionCenterCameraOnTransform(cell.transform);
                    centerCameraAction.Execute();
                });
    }

    #endregion

    /// <summary>
    /// Callback from the wall decoration event, mirroring the cell path: enter edit mode, then
    /// center the camera.
    /// </summary>
    private void InitializeEditableItem(WallDecoBlock decoBlock)
    {
        var wallDecoView = decoBlock.GetOrAddComponent<WallDecoEditModeHandler>();
        wallDecoView.EnterEditMode();
        var centerCameraAction = new GameActionCenterCameraOnTransform(decoBlock.transform);
        centerCameraAction.Execute();
    }

    #region Editor mode handling

    void HandleReenterEdit()
    {
        // Detaches the idle handler and sets the flag, so leaving this edit mode does not return
        // the view to idle through BeginViewIdle.
        EditableItemEditMode.OnCellEditModeWillLeave -= BeginViewIdle;
        _inGameEditMode = true;
    }

    void BeginViewEdit()
    {
        // Each edit entry subscribes its own WillLeave handler, which removes itself when it
        // fires.
        EditableItemEditMode.OnCellEditModeWillLeave += BeginViewIdle;
        _shopView.DoViewEdit();
        _inGameEditMode = true;
    }

    void BeginViewIdle()
    {
        EditableItemEditMode.OnCellEditModeWillLeave -= BeginViewIdle;
        _shopView.DoViewIdle();
        _inGameEditMode = false;
    }

    void BeginViewEditGround()
    {
        GroundEditMode.OnGroundEditModeWillLeave += BeginViewIdleGround;
        _shopView.DoViewEdit();
        _inGameEditMode = true;
    }

    void BeginViewIdleGround()
    {
        GroundEditMode.OnGroundEditModeWillLeave -= BeginViewIdleGround;

        _shopView.DoViewIdle();
        _inGameEditMode = false;
    }

    void BeginViewEditWall()
    {
        WallEditMode.OnWallEditModeWillLeave += BeginViewIdleWall;
        _shopView.DoViewEdit();
        _inGameEditMode = true;
    }

    void BeginViewIdleWall()
    {
        WallEditMode.OnWallEditModeWillLeave -= BeginViewIdleWall;

        _shopView.DoViewIdle();
        _inGameEditMode = false;
    }

    private void BeginCameraMove()
    {
        // Camera moves use the edit and idle animations only when no edit mode owns them.
        if (!_inGameEditMode)
            _shopView.DoViewEdit();
    }

    private void EndCameraMove()
    {
        if (!_inGameEditMode)
            _shopView.DoViewIdle();
    }

    #endregion

    #region Event Callback Implementation

    public void OnViewShowBegin(GameObject view)
    {
        // Showing enables BoardDesignMode, pushes the currency HUD and disables CTAs;
        // OnViewHideBegin reverses each step.
        GameModeManager.Instance.EnableGameMode<BoardDesignMode>();
        Singleton<HUDStack>.Instance.Push(HUDStack.State.Currency);
        CTABehaviour.DisableCTAs();
    }

    public void OnViewHideBegin(GameObject view)
    {
        GameModeManager.Instance.EnableGameMode<LocalBoardMode>();
        Singleton<HUDStack>.Instance.Remove(HUDStack.State.Currency);
        CTABehaviour.EnableCTAs();
    }

    public void OnViewDismiss(GameObject view)
    {
        // The presentation pushed by Present is popped only if the manager still exists; listeners
        // and view events are detached either way.
        if(Singleton<ViewPresentationManager>.Instance != null)
        {
            Singleton<ViewPresentationManager>.Instance.Pop();
        }

        RemoveListeners();

        view.GetComponent<ReusableView>().UnsubscribeToViewEvents(this);
    }

    #endregion
}
}
