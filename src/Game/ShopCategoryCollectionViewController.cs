/*
 * Supplies a list of category slots to ShopCategoryCollectionView: an element count, one prefab
 * name, a fixed cell size and each index's slot. Setting up an element configures a
 * ShopCategoryItemView with this controller and that slot. Taps and the current selection are both
 * relayed to the owning ShopViewController. ReloadData hands this controller back to the view's
 * Configure.
 */
using System;
using System.Collections.Generic;

using Belsavel.Core;
using Belsavel.Market;
using Belsavel.UI;

namespace Belsavel.Game
{
  public class ShopCategoryCollectionViewController : ICollectionElementDataProvider<AppCategorySlotMessage>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider
  {
    /// <summary>
    /// Static, so every controller shares it. Each element uses it as both preferred and minimum
    /// size, and the flexible sizes of 0 prevent growth.
    /// </summary>
    public static Size cellSize = new Size(110, 76);

    private ShopCategoryCollectionView _collectionView;
    private List<AppCategorySlotMessage> _categoryList;
    private ShopViewController _shopViewController;

    public ShopCategoryCollectionViewController (ShopCategoryCollectionView inView, List<AppCategorySlotMessage> inList, ShopViewController inController)
    {
      _collectionView = inView;
      _categoryList = inList;
      _shopViewController = inController;
    }

    public void ReloadData()
    {
      _collectionView.Configure(this);
    }
      
    private void Dismiss()
    {
    }

    public int GetElementsCount()
    {
      // A null list yields zero elements.
      if(_categoryList == null)
      {
        return 0;
      }
      return _categoryList.Count;
    }

    public string GetElementName(int index)
    {
      // Every index uses the same element name.
      return "ShopCategoryCell";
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

    public void OnSetupElement(ICollectionViewElement element)
    {
      // The "as" cast leaves null for any element that is not a ShopCategoryItemView, and
      // Configure then throws.
      var shopCategoryView = element as ShopCategoryItemView;
      shopCategoryView.Configure(new ShopCategoryItemViewConfig()
        {
          controller = this,
          categoryMessage = GetElementData(element.Index)
        });
    }

    public void OnCleanupElement(ICollectionViewElement element)
    {
      var shopCategoryView = element as ShopCategoryItemView;
      shopCategoryView.Cleanup();
    }

    /// <summary>
    /// Returns null for a null list or an out-of-range index instead of throwing.
    /// </summary>
    public AppCategorySlotMessage GetElementData(int index)
    {
      if(_categoryList == null || index >= _categoryList.Count || index < 0)
      {
        return null;
      }
      return _categoryList[index];
    }

    public void OnCellTapped(int index)
    {
      // Only the index is forwarded. The ShopViewController decides what selecting that category
      // does.
      _shopViewController.OnCategoryTapped(index);
    }

    public int SelectedCategoryIndex
    {
      get
      {
        return _shopViewController.SelectedCategoryIndex;
      }
    }
  }
}
