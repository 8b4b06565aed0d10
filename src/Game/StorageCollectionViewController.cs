/*
 * Drives the storage item grid. It delegates to the StorageViewController for the element count
 * and for each index's item id, takes the cell size from the grid layout, and configures each cell
 * as it is set up. It opens the discard confirmation on remove taps and an item tooltip on
 * selection. Reconfiguring the view after a discard or Refresh reloads the whole grid. At most one
 * tooltip is open at a time: a selection made while one is open is recorded, and the tooltip's
 * dismissal callback then opens a tooltip for that cell.
 */
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    public class StorageCollectionViewController : ICollectionElementDataProvider<int>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider
    {
        private StorageCollectionView _view;
        private StorageViewController _storageViewController;
        private StorageToolTipViewController _tooltipController;
        /// <summary>
        /// True when a selection arrived while a tooltip was open; it tells the dismissal callback
        /// to replay that selection.
        /// </summary>
        private bool _deselectAndSelect;
        /// <summary>
        /// The pending selection's cell and its transform are kept together and replayed once the
        /// current tooltip closes.
        /// </summary>
        private ICollectionViewElement _selectedElement;
        private RectTransform _selectedElementTransform;
        /// <summary>
        /// Read from the storage controller each time the view is shown and copied into every cell
        /// config, so a change in discard permission takes effect on the next Refresh.
        /// </summary>
        private bool _showDiscard;

        public StorageCollectionViewController(StorageCollectionView inView, StorageViewController inController)
        {
            _view = inView;
            _storageViewController = inController;
        }

        public string GetItemThumbnail(int itemId)
        {
            return _storageViewController.GetItemThumbnail(itemId);
        }

        public string GetItemName(int itemId)
        {
            return _storageViewController.GetItemName(itemId);
        }

        public int GetNumberInStorage(int itemId)
        {
            return _storageViewController.GetNumberInStorage(itemId);
        }

        public string GetMoreItemThumbnail(int itemId)
        {
            return _storageViewController.GetMoreItemThumbnail(itemId);
        }

        public string GetMoreItemName(int itemId)
        {
            return _storageViewController.GetMoreItemName(itemId);
        }

        /// <summary>
        /// Only a successful discard reconfigures the view, which reloads every cell with its new
        /// amount; a failed discard leaves the grid as it was.
        /// </summary>
        public bool DiscardItem(int itemId, int amount)
        {
            if (_storageViewController.DiscardItem(itemId, amount))
            {
                _view.Configure(this);
                return true;
            }
            return false;
        }

        public static void Present(StorageCollectionViewController controller)
        {
            controller.ShowView();
        }

        public void Refresh()
        {
            ShowView();
        }

        /// <summary>
        /// The discard flag is read before Configure because the cells built by the reload copy
        /// _showDiscard into their configs.
        /// </summary>
        private void ShowView()
        {
            _showDiscard = _storageViewController.IsDiscardingEnabled;
            _view.Configure(this);
        }

        public void OnDiscardItemTapped(int itemId, int amount)
        {
            StorageDiscardViewController.Present(new StorageDiscardViewController(this, itemId, amount), ViewPresentation.Immediate);
        }

        /// <summary>
        /// Example: with tooltip A open, selecting cell B first deselects A, which asks A's tooltip
        /// to hide. If B's selection arrives while _tooltipController is still set, B is parked.
        /// When A's popup is dismissed, OnStorageToolTipDismissed clears the controller and calls
        /// OnSelect again for B.
        /// </summary>
        public void OnSelect(ICollectionViewElement element, RectTransform elementTransform)
        {
            if (_tooltipController == null)
            {
                _tooltipController = new StorageToolTipViewController(GetElementData(element.Index), elementTransform, this, OnStorageToolTipDismissed);
                StorageToolTipViewController.Present(_tooltipController);
                // Clears the replay flag so a later dismissal does not reopen a tooltip for an
                // earlier pending cell.
                _deselectAndSelect = false;
            }
            else
            {
                _deselectAndSelect = true;
                _selectedElement = element;
                _selectedElementTransform = elementTransform;
            }
        }

        /// <summary>
        /// Passed to each tooltip as its dismissal action. The reference is cleared first so that
        /// the replayed OnSelect takes the create branch.
        /// </summary>
        private void OnStorageToolTipDismissed()
        {
            _tooltipController = null;
            if (_deselectAndSelect)
            {
                OnSelect(_selectedElement, _selectedElementTransform);
            }
        }

        /// <summary>
        /// Hides the open tooltip, whose dismissal then reaches OnStorageToolTipDismissed; does
        /// nothing when no tooltip is open.
        /// </summary>
        public void OnDeselect()
        {
            if (_tooltipController != null)
            {
                _tooltipController.DismissToolTip();
            }
        }

        #region ICollectionElementCallbackSubscriber implementation
        public void OnSetupElement(ICollectionViewElement element)
        {
            int itemId = GetElementData(element.Index);
            // The as-cast yields null for any element that is not a StorageCollectionItemView.
            StorageCollectionItemView view = element as StorageCollectionItemView;
            view.Configure(new StorageCollectionItemViewConfig()
            {
                showDeleteButton = _showDiscard,
                itemId = itemId,
                thumbnail = GetItemThumbnail(itemId),
                amount = GetNumberInStorage(itemId),
                controller = this,
            });
        }

        public void OnCleanupElement(ICollectionViewElement element)
        {
           
        }
        #endregion

        #region ICollectionElementDataProvider<int>

        /// <summary>
        /// The count and GetElementData's index-to-id mapping both come from the storage behaviour,
        /// so they must describe the same item order.
        /// </summary>
        public int GetElementsCount()
        {
            return _storageViewController.CurrentTotalItemCount;
        }

        public string GetElementName(int index)
        {
            return "StorageItemCell";
        }

        public string GetStandinName(int index)
        {
            return "----------";
        }

        /// <summary>
        /// Preferred and minimum sizes are both the grid layout's cell size, and both flexible
        /// sizes are zero, so cells do not stretch.
        /// </summary>
        public Size GetElementSize(int index)
        {
            return new Size(_view.Layout.cellSize.x, _view.Layout.cellSize.y);
        }

        public Size GetElementMinSize(int index)
        {
            return new Size(_view.Layout.cellSize.x, _view.Layout.cellSize.y);
        }

        public int GetElementFlexibleWidth(int index)
        {
            return 0;
        }

        public int GetElementFlexibleHeight(int index)
        {
            return 0;
        }

        public int GetElementData(int index)
        {
            return _storageViewController.GetItemFromIndex(index);
        }
        #endregion
    }
}
