/*
 * Binds the CollectionView on the same GameObject to a CookingCollectionViewController, which
 * supplies both the data and the element callbacks. Awake must run before Configure, because
 * Configure uses the cached component. Selection is limited to a single row that cannot be
 * deselected, starting from the controller's selected index. After each layout the list scrolls to
 * that row, unless the last Refresh was not animated.
 */
using UnityEngine;

using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game {
  public class CookingCollectionView : MonoBehaviour, IConfigurable<CookingCollectionViewController>, ICollectionViewCallbackSubscriber {
    private CollectionView _collectionView;
    private CookingCollectionViewController _controller;
    private bool _scrollToSelected = true;

    void Awake() {
      _collectionView = gameObject.GetComponent<CollectionView>();
    }

    public void Configure(CookingCollectionViewController controller) {
      _controller = controller;

      _collectionView.ElementCallbackSubscriber = _controller;
      _collectionView.DataProvider = _controller;
      _collectionView.ElementSelector.AllowDeselection = false;
      _collectionView.ElementSelector.AllowMultiselection = false;
      _collectionView.ElementSelector.SelectedIndex = _controller.SelectedCraftIndex;
      _collectionView.ReloadData();
    }

    #region ICollectionViewCallbackSubscriber
    public void OnCollectionLayoutComplete(ICollectionView collectionView) {
      // Refresh(false) turns this scroll off until an animated refresh; a selected index of -1
      // means no row is selected, so there is nothing to scroll to.
      if (!_scrollToSelected) return;
      if (_controller.SelectedCraftIndex != -1) {
        _collectionView.SpatialHandler.MoveToIndex(_controller.SelectedCraftIndex, false);
      }
    }
    #endregion

    public void Refresh(bool animated = true) {
      _scrollToSelected = animated;
      _collectionView.ReloadData();
    }
  }
}
