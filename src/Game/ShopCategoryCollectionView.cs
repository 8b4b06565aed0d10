/*
 * Unity component that binds a CollectionView to a ShopCategoryCollectionViewController, which
 * serves as both data provider and element callback subscriber. Configure sets single,
 * non-deselectable selection at the controller's current category index, then reloads. Once layout
 * completes, the view moves to that same index.
 */
using UnityEngine;
using UnityEngine.UI;

using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Market;

namespace Belsavel.Game
{
  public class ShopCategoryCollectionView : MonoBehaviour, IConfigurable<ShopCategoryCollectionViewController>, ICollectionViewCallbackSubscriber 
  {
    private CollectionView _collectionView;
    ShopCategoryCollectionViewController _controller;

    /// <summary>
    /// Caches the required CollectionView. Configure depends on it, so Configure must not run
    /// before Awake.
    /// </summary>
    private void Awake()
    {
      _collectionView = gameObject.GetRequiredComponent<CollectionView>();
    }

    public void Configure(ShopCategoryCollectionViewController controller)
    {
      _controller = controller;

      _collectionView.ElementCallbackSubscriber = _controller;
      _collectionView.DataProvider = _controller;

      _collectionView.ElementSelector.AllowDeselection = false;
      _collectionView.ElementSelector.AllowMultiselection = false;
      // The index comes from the ShopViewController through the controller, so the view holds no
      // selection state of its own.
      _collectionView.ElementSelector.SelectedIndex = _controller.SelectedCategoryIndex;

      _collectionView.ReloadData();
    }
    public void OnCollectionLayoutComplete(Belsavel.UI.ICollectionView collectionView)
    {
      _collectionView.SpatialHandler.MoveToIndex(_controller.SelectedCategoryIndex, false);
    }
  }
}
