/*
 * Feeds the shop's item grid. ShopItemCollectionViewController gives a ShopItemCollectionView its
 * counts, sizes and per-cell AppItemMessage data, configures each ShopItemView as it is set up,
 * and sends taps either to ShopViewController or to a locked-item dialog.
 * ShopItemLockedViewController.Present creates a "ShopItemLockedDialog" view, configures its
 * ShopItemLockedView with the item and itself, and shows it; the close button calls back into that
 * controller to hide the dialog. A one-shot highlight on the initial item is coordinated with
 * ShopViewController through its ShowHighlightArrow flag.
 */
using Belsavel.Core;
using Belsavel.UI;
using System.Collections.Generic;
using UnityEngine;
using Belsavel.Actions;

namespace Belsavel.Game
{

public class ShopItemCollectionViewController : ICollectionElementDataProvider<AppItemMessage>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider
{
    /// <summary>
    /// Shared by every cell as both preferred and minimum size, with no flexible growth.
    /// </summary>
    public static Size cellSize = new Size(150, 180);

    ShopItemCollectionView _collectionView;
    List<AppItemMessage> _shopItemList;
    ShopViewController _shopViewController;

    public ShopItemCollectionViewController(ShopItemCollectionView inView, ShopViewController inController)
    {
        _collectionView = inView;
        _shopViewController = inController;

        _shopItemList = null;
    }

    /// <summary>
    /// Compares by reference: passing the same list instance again does nothing even if its
    /// contents changed, while a different instance reconfigures the whole collection view.
    /// </summary>
    public void RefreshShopItemList(List<AppItemMessage> itemList)
    {
        if (_shopItemList != itemList)
        {
            _shopItemList = itemList;
            InitializeData();
        }
    }

    void InitializeData()
    {
        _collectionView.Configure(this);
    }

    /// <summary>
    /// Reloads only the cell showing itemId; an id not in the current list gives -1 and is ignored.
    /// </summary>
    public void RefreshElementWithItemId(int itemId)
    {
        var index = GetIndexForItemId(itemId);

        if (index != -1)
        {
            _collectionView.ReloadIndex(index);
        }
    }

    #region ICollectionViewDelegate

    public int GetElementsCount()
    {
        // Before the first RefreshShopItemList the list is null and the grid reports zero
        // elements.
        if (_shopItemList == null)
        {
            return 0;
        }
        return _shopItemList.Count;
    }

    public string GetElementName(int index)
    {
        return "ShopItemCell";
    }

    public string GetStandinName(int index)
    {
        return "-------";
    }

    public Size GetElementSize(int index)
    {
        return cellSize;
    }

    public Size GetElementMinSize(int index)
    {
        return cellSize;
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

    #region ICollectionElementDataSource

    public void OnSetupElement(ICollectionViewElement element)
    {
        // Each element is treated as a ShopItemView; its badges mirror the item's new, featured
        // and sale flags.
        var item = element as ShopItemView;
        var itemMessage = GetElementData(element.Index);

        item.Configure(new ShopItemViewConfig
        {
            controller = this,
            itemMessage = itemMessage,
            newBadgeVisible = itemMessage.IsNewInStore,
            featuredBadgeVisible = itemMessage.IsFeatured,
            saleTagVisible = itemMessage.IsOnSale
        });
        // The highlight needs the shop's arrow flag, the cell at InitialItemIndex and no highlight
        // already running; clearing ShowHighlightArrow stops later setups of that cell from
        // creating another.
        if (_shopViewController.ShowHighlightArrow && element.Index == _shopViewController.InitialItemIndex && _highlightAction == null)
        {
            var monoBehaviour = element as MonoBehaviour;
            _highlightAction = new GameActionHighlightTransform(monoBehaviour.transform);
            _highlightAction.Execute();
            _shopViewController.ShowHighlightArrow = false;
        }
    }

    public void OnCleanupElement(ICollectionViewElement element)
    {
        var item = element as ShopItemView;
        item.CleanUp();
        // When the initial cell is cleaned up its highlight is undone and dropped, so it does not
        // stay on a recycled cell.
        if (element.Index == _shopViewController.InitialItemIndex && _highlightAction != null)
        {
            _highlightAction.Undo();
            _highlightAction = null;
        }

    }

    #endregion

    #region ICollectionViewItemDataSource

    public AppItemMessage GetElementData(int index)
    {
        // Returns null when no list is set or the index is at or past Count, e.g. index 5 with 5
        // items.
        if (_shopItemList == null || index >= _shopItemList.Count)
        {
            return null;
        }
        return _shopItemList[index];
    }

    #endregion

    #region ICollectionViewElementCallbackSubscriber

    /// <summary>
    /// Unlocked items still under their per-level limit go to ShopViewController.OnItemTapped by
    /// id; any other item opens the locked-item dialog, which explains the level needed.
    /// </summary>
    public void CellTapped(int index)
    {
        var itemMessage = GetElementData(index);

        // Display item locked if we cant use it.
        if (itemMessage.IsUnlocked && !itemMessage.HasMaxNumberForLevel())
        {
            _shopViewController.OnItemTapped(GetElementData(index).BaseItem.itemId);
        }
        else
        {
            var itemLockedController = new ShopItemLockedViewController(GetElementData(index));
            ShopItemLockedViewController.Present(itemLockedController);
        }
    }

    public int InitialItemIndex
    {
        get { return _shopViewController.InitialItemIndex; }
    }

    #endregion

    /// <summary>
    /// Linear search returning the position of the first item with a matching ItemId, or -1.
    /// </summary>
    int GetIndexForItemId(int itemId)
    {
        for (int i = 0; i < _shopItemList.Count; i++)
        {
            var message = _shopItemList[i];
            if (itemId == message.ItemId)
            {
                return i;
            }
        }
        return -1;
    }

    #region Variables
    /// <summary>
    /// Highlight on the initial item's cell; non-null while that highlight is shown.
    /// </summary>
    GameActionHighlightTransform _highlightAction;

    #endregion
}


/// <summary>
/// Passed to ShopItemLockedView.Configure; the controller reference lets the view close its own
/// dialog.
/// </summary>
public class ShopItemLockedViewConfig
{
    public ShopItemLockedViewController controller;
    public AppItemMessage itemMessage;
}

public class ShopItemLockedView : MonoBehaviour, IConfigurable<ShopItemLockedViewConfig>
{
    [SerializeField] FontController _itemNameHeader;
    [SerializeField] FontController _itemDescription;
    [SerializeField] FontController _unlockLevel;
    [SerializeField] UnityEngine.UI.Image _lockedItemImage;

    ShopItemLockedViewController _controller;

    public void Configure(ShopItemLockedViewConfig config)
    {
        _controller = config.controller;
        AppItemMessage message = config.itemMessage;

        // With a null message nothing is filled in.
        if (message != null)
        {
            _itemNameHeader.text = message.BaseItem.name;
            _lockedItemImage.AsyncLoadSprite(message.CellBoardItem.thumbnail);

            // The level lock takes precedence over the per-level limit, e.g. MinLevel 8 at user
            // level 5 shows level 8.
            if (message.MinLevel > UserInfo.Instance.Level)
            {
                _itemDescription.text = string.Format(AppSharedStrings.ItemLockedMessageFormat, message.BaseItem.name, message.MinLevel);
                _unlockLevel.text = string.Format(AppSharedStrings.ItemLockedLevelString, message.MinLevel);
            }
            else if (message.HasMaxNumberForLevel())
            {
                int nextLevelForLimitChange = message.NextLevelForLimitChange();
                // int.MaxValue from NextLevelForLimitChange means no further limit change, so the
                // max-limit texts replace a level number.
                if (nextLevelForLimitChange < int.MaxValue)
                {
                    _itemDescription.text = string.Format(AppSharedStrings.ItemLimitMessageFormat, message.BaseItem.name, nextLevelForLimitChange);
                    _unlockLevel.text = string.Format(AppSharedStrings.ItemLockedLevelString, nextLevelForLimitChange);
                }
                else
                {
                    _itemDescription.text = string.Format(AppSharedStrings.ItemMaxMessageFormat, message.BaseItem.name);
                    _unlockLevel.text = AppSharedStrings.ItemLockedMaxLevelString;
                }
            }
        }
    }

    public void OnClosePressed()
    {
        _controller.CloseDialog();
    }
}

public class ShopItemLockedViewController
{
    public ShopItemLockedViewController(AppItemMessage itemMessage)
    {
        _itemMessage = itemMessage;
    }

    /// <summary>
    /// Shows the dialog directly, without going through ViewPresentationManager as
    /// ShopViewController.Present does.
    /// </summary>
    public static void Present(ShopItemLockedViewController controller)
    {
        controller.ShowView();
    }

    /// <summary>
    /// _lockedView is set inside the creation callback, so CloseDialog depends on that callback
    /// having run.
    /// </summary>
    void ShowView()
    {
        ViewManagerExtensions.Create<Belsavel.UI.Dialog>(ViewManagerRegistry.MainViewManager, "ShopItemLockedDialog",
        dialog =>
            {
                _lockedView = dialog.GetComponent<ShopItemLockedView>();
                _lockedView.Configure(new ShopItemLockedViewConfig
                {
                    controller = this,
                    itemMessage = _itemMessage
                });

                dialog.Show();
            });
    }

    public void CloseDialog()
    {
        _lockedView.GetComponent<Dialog>().Hide();
    }

    ShopItemLockedView _lockedView;
    AppItemMessage _itemMessage;
}

}
