/*
 * Renders one shop grid cell from a ShopItemViewConfig: name, thumbnail and badges, then either a
 * price with storage count for purchasable items or a locked label with the next unlock level.
 * Taps come back through the cell's toggle: OnItemSelected notifies the selection callback and,
 * when the toggle is on, passes Index to ShopItemCollectionViewController.CellTapped.
 */
using UnityEngine;

using Belsavel.Core;
using Belsavel.UI;

using Belsavel.CellBoard;

namespace Belsavel.Game
{

public class ShopItemViewConfig
{
    public ShopItemCollectionViewController controller;
    public bool newBadgeVisible;
    public bool featuredBadgeVisible;
    public bool saleTagVisible;
    public AppItemMessage itemMessage;
}

public class ShopItemView : MonoBehaviour, IConfigurable<ShopItemViewConfig>, ICollectionViewElement, ISelectableElement
{
    [SerializeField] UnityEngine.UI.Image _shopItemImage;
    [SerializeField] FontController _shopItemName;

    [SerializeField] GameObject _priceContainer;
    [SerializeField] UnityEngine.UI.Image _priceIcon;
    [SerializeField] FontController _priceLabel;

    [SerializeField] GameObject _storageContainer;
    [SerializeField] FontController _storageQtyLabel;

    [SerializeField] UnityEngine.UI.Image _newTagImage;
    [SerializeField] UnityEngine.UI.Image _saleTagImage;
    [SerializeField] GameObject _featuredBadgeObject;

    [SerializeField] GameObject _lockedContainer;
    [SerializeField] FontController _lockedLevelLabel;

    [SerializeField] UnityEngine.UI.Toggle _toggle;

    private ShopItemCollectionViewController _controller;

    private bool _selected;

    public bool Selected
    {
        get
        {
            return _selected;
        }
        // Setting Selected also sets the toggle so the visual state follows the value.
        set 
        {
            _selected = value;
            _toggle.SetIsOn(_selected);
        }
    }

    public ElementSelectionCallback OnElementSelected { get; set; }
    /// <summary>
    /// Position used both for looking up the cell's data and for forwarding taps.
    /// </summary>
    public int Index { get; set; }

    public void Configure(ShopItemViewConfig config)
    {
        _controller = config.controller;

        AppItemMessage message = config.itemMessage;

        // A null message only clears the name; badges, price and lock state keep whatever an
        // earlier configuration set.
        if (message != null)
        {
            _shopItemName.text = message.BaseItem.name;
            _shopItemImage.AsyncLoadSprite(message.CellBoardItem.thumbnail);

            _newTagImage.gameObject.SetActive(config.newBadgeVisible);
            _saleTagImage.gameObject.SetActive(config.saleTagVisible);
            _featuredBadgeObject.SetActive(config.featuredBadgeVisible);

            // Same purchasable test as CellTapped, so a cell that shows a price is one whose tap
            // goes to the shop rather than the locked dialog.
            if (message.IsUnlocked && !message.HasMaxNumberForLevel())
            {
                _lockedContainer.gameObject.SetActive(false);
                _priceContainer.gameObject.SetActive(true);

                // A positive favorCost wins and shows the gem icon; zero or less falls back to the
                // coin cost.
                if (message.CellBoardItem.favorCost > 0)
                {
                    _priceIcon.AsyncLoadSprite("icon_gem_small.png");
                    _priceLabel.text = message.CellBoardItem.favorCost.ToString();
                }
                else
                {
                    _priceIcon.AsyncLoadSprite("icon_coin_small.png");
                    _priceLabel.text = message.CellBoardItem.cost.ToString();
                }

                int storageCount = BoardStorageManager.Instance.GetNumberInStorage(message.ItemId);

                // The storage badge appears only for counts above zero, e.g. 3 shows "x3".
                if (storageCount > 0)
                {
                    _storageContainer.SetActive(true);
                    _storageQtyLabel.text = "x" + storageCount;
                }
                else
                {
                    _storageContainer.SetActive(false);
                }
            }
            else
            {
                _lockedContainer.gameObject.SetActive(true);
                _priceContainer.gameObject.SetActive(false);

                int nextLevelForLimitChange = message.NextLevelForLimitChange();
                // int.MaxValue means the limit never changes again, so the max-level text is shown
                // instead of a level.
                if (nextLevelForLimitChange == int.MaxValue)
                {
                    _lockedLevelLabel.text = AppSharedStrings.ItemLockedMaxLevelString;
                }
                else
                {
                    _lockedLevelLabel.text = string.Format(AppSharedStrings.ItemLockedLevelString, message.NextLevelForLimitChange());
                }
            }
        }
        else
        {
            _shopItemName.text = string.Empty;
        }
    }

    public void CleanUp()
    {
    }

    public void OnItemSelected(bool enabled)
    {
        // Returns early unless the toggle reports a touch, so only user input reaches the
        // callbacks.
        if (!_toggle.WasTouched())
            return;

        if (OnElementSelected != null)
        {
            OnElementSelected(this, enabled);
        }
        // Only turning the toggle on counts as a tap; turning it off notifies OnElementSelected
        // but does not call CellTapped.
        if (_toggle.isOn)
            _controller.CellTapped(Index);
    }
}

}
