/*
 * UI cell for one category slot. It shows the slot's name and icon, and a badge counting items in
 * the slot's categories that are unlocked, non-default and not yet seen. Configure fills these
 * from the config. The Selected setter syncs the toggle, swaps between the normal and "_selected"
 * icon, shows the name only while selected, and clears the badge on deselection. Toggle changes
 * pass on to the selection callback and the controller only when the toggle reports a touch.
 */
using UnityEngine;
using UnityEngine.UI;

using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Market;

#pragma warning disable 649
namespace Belsavel.Game
{
	//Produces UI display for a category item in a category list view
  public class ShopCategoryItemViewConfig
  {
    public ShopCategoryCollectionViewController controller;
    public AppCategorySlotMessage categoryMessage;
  }

	public class ShopCategoryItemView : MonoBehaviour, IConfigurable<ShopCategoryItemViewConfig>, ICollectionViewElement, ISelectableElement
	{
    [SerializeField]
    private FontController    _categoryName;
    [SerializeField]
    private Image             _categoryIcon;
    [SerializeField]
    private Image             _newBadgeIcon;
    [SerializeField]
    private FontController    _newCountLabel;
    [SerializeField]
    private Toggle            _toggle;

    private ShopCategoryCollectionViewController _controller;
    private string            _selectedCategoryImage;
    private string            _categoryImage;
    private bool              _selected;


    /// <summary>
    /// Sets only the image names and badge. No icon loads until Selected is set, because only its
    /// setter calls UpdateImages.
    /// </summary>
    public void Configure(ShopCategoryItemViewConfig config)
    {
      _controller                         = config.controller;
      AppCategorySlotMessage msg          = config.categoryMessage;

      _categoryImage                      = msg.BaseCategorySlot.image;
      _selectedCategoryImage              = GetSelectedCategoryImageName(_categoryImage);

      _categoryName.text                  = msg.BaseCategorySlot.name;

      ConfigureNewItemCountIcon(msg.Category);
    }

    public int Index { get; set; }
    public bool Selected
    {
      get
      {
        return _selected;
      }
      set
      {
        // Only a change from true to false hides the badge. Since the count is computed only in
        // Configure, the badge stays hidden until the cell is configured again.
        if(_selected == true && value == false)
        {
          UpdateNewItemCount(0);
        }
        _selected = value;
        _toggle.SetIsOn(_selected);
        UpdateImages();
      }
    }

    public ElementSelectionCallback OnElementSelected { get; set; }

    private void UpdateImages()
    {
      if(_selected)
      {
        _categoryName.gameObject.SetActive(true);
        _categoryIcon.AsyncLoadSprite(_selectedCategoryImage);
      }
      else
      {
        _categoryName.gameObject.SetActive(false);
        _categoryIcon.AsyncLoadSprite(_categoryImage);
      }
    }

    /// <summary>
    /// Expects exactly one dot: "bread.png" gives "bread_selected.png". A name with no dot throws
    /// IndexOutOfRangeException, and anything after a second dot is dropped.
    /// </summary>
    private string GetSelectedCategoryImageName(string imageName)
    {
      var imageNameSplit = imageName.Split('.');
      return imageNameSplit[0] + "_selected." + imageNameSplit[1];
    }

    public void Cleanup()
    {
    }

    public void OnCategoryChanged (bool enabled)
    {
      // Returns early unless _toggle.WasTouched() is true, so changes that do not pass that check
      // reach neither the callback nor the controller.
      if (_toggle.WasTouched() == false)
      {
        return;
      }

      // Notify whoever wanted to know we've been selected
      if (OnElementSelected != null)
      {
        OnElementSelected(this, enabled);
      }

      _controller.OnCellTapped(Index);
    }

    /// <summary>
    /// Uses the same test as AppItemMessage.IsNewInStore, across every item that AppItemList
    /// returns for the slot's category ids.
    /// </summary>
    private void ConfigureNewItemCountIcon(int[] category)
    {
      var items = Singleton<AppItemList>.Instance.GetItemsForCategory(category);
      int newItemCount = 0;

      foreach (var item in items)
      {
        if (!item.HasSeen && !item.IsDefault && item.IsUnlocked)
        {
          newItemCount += 1;
        }
      }

      UpdateNewItemCount(newItemCount);
    }

    /// <summary>
    /// A count of 0 only hides the badge and leaves the label's old text in place.
    /// </summary>
    private void UpdateNewItemCount(int count)
    {
      if (count == 0)
      {
        _newBadgeIcon.gameObject.SetActive(false);
      } else
      {
        _newBadgeIcon.gameObject.SetActive(true);
        _newCountLabel.text = count.ToString();
      }
    }
	}
}
