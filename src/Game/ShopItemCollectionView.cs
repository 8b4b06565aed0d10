/*
 * Unity component that binds a CollectionView to a ShopItemCollectionViewController as data
 * provider and callback subscriber, with single, non-deselectable selection. Unlike the category
 * view, it sets no selected index. After layout it moves to the controller's InitialItemIndex, and
 * ReloadIndex refreshes a single element.
 */
using UnityEngine;
using UnityEngine.UI;

using Belsavel.Core;
using Belsavel.UI;

#pragma warning disable 649
namespace Belsavel.Game
{
  public class ShopItemCollectionView : MonoBehaviour, IConfigurable<ShopItemCollectionViewController>, ICollectionViewCallbackSubscriber 
  {
    private CollectionView _collectionView;
    private ShopItemCollectionViewController _controller;

    /// <summary>
    /// Caches the required CollectionView. Configure and ReloadIndex depend on it, so Awake must
    /// run first.
    /// </summary>
    private void Awake()
    {
      _collectionView = gameObject.GetRequiredComponent<CollectionView>();
    }

    public void Configure(ShopItemCollectionViewController controller)
    {
      _controller = controller;

      _collectionView.ElementCallbackSubscriber = _controller;
      _collectionView.DataProvider = _controller;

      _collectionView.ElementSelector.AllowDeselection = false;
      _collectionView.ElementSelector.AllowMultiselection = false;

      _collectionView.ReloadData();
    }
      
    public void OnCollectionLayoutComplete(Belsavel.UI.ICollectionView collectionView)
    {
      _collectionView.SpatialHandler.MoveToIndex(_controller.InitialItemIndex, false);
    }

    /// <summary>
    /// Forwards the index to the CollectionView, so only that one element is reloaded rather than
    /// the whole list.
    /// </summary>
    public void ReloadIndex(int index)
    {
      _collectionView.ReloadIndex(index);
    }
  }
}
