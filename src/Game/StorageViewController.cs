/*
 * Controls the storage dialog for one storage cell, and every property and item lookup the storage
 * views use goes through the StorageCellBehaviour. Present queues ShowView. When the dialog begins
 * showing, the view calls InitializeItemViews and PresentStorageCollectionView, which build the
 * parts-needed list from pooled item controllers and create the item grid controller. Discards,
 * buy-all and upgrades change the behaviour, and a success triggers Refresh, which reloads the
 * pool, the dialog and the grid. Hiding removes the currency HUD state pushed on show, and
 * dismissal clears the pool and pops the presentation queue.
 */
using Belsavel.CellBoard;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    public class StorageViewController : IViewEventSubscriber, IViewDismissSubscriber, IViewHideBeginSubscriber, IViewControllerPoolDelegate<PartsNeededItemViewController>
    {
        private StorageView _storageView;
        private StorageCellBehaviour _behaviour;
        private RectTransform _partsContainer;
        private ViewControllerPool<PartsNeededItemViewController> _partsNeededViewControllerPool;
        private StorageCollectionViewController _storageCollectionViewController;
        /// <summary>
        /// Initialized with an empty delegate, so raising it needs no null check and works with no
        /// subscribers.
        /// </summary>
        public static event System.Action OnStorageClosed = delegate { };

        public StorageViewController(StorageCellBehaviour behaviour)
        {
            _behaviour = behaviour;
            // The pool calls back into this controller for its count and to make and refresh
            // entries, all taken from the behaviour's upgrade parts list.
            _partsNeededViewControllerPool = new ViewControllerPool<PartsNeededItemViewController>(this);
        }

        public bool IsDiscardingEnabled
        {
            get
            {
                return _behaviour.IsDiscardingEnabled;
            }
        }

        public int CurrentStorageCount
        {
            get
            {
                return _behaviour.CurrentStorageCount;
            }
        }

        public int StorageCapacity
        {
            get
            {
                return _behaviour.GetCapacity();
            }
        }

        public int CurrentTotalItemCount
        {
            get
            {
                return _behaviour.CurrentTotalItemCount;
            }
        }

        public bool NeedsParts
        {
            get
            {
                return _behaviour.NeedsParts;
            }
        }

        public bool NeedsOnlyCurrency
        {
            get
            {
                return _behaviour.PartsForUpgrade.NeedsOnlyCurrency;
            }
        }

        public int BuyAllCost
        {
            get
            {
                return _behaviour.BuyAllCost;
            }
        }

        public bool HasUpgrade
        {
            get
            {
                return _behaviour.HasUpgrade;
            }
        }

        public int UpgradeCapacity
        {
            get
            {
                return _behaviour.UpgradeCapacity;
            }
        }

        /// <summary>
        /// Example: capacity 20 and upgrade capacity 30 give 10.
        /// </summary>
        public int UpgradeIncreaseCapacity
        {
            get
            {
                return UpgradeCapacity - StorageCapacity;
            }
        }

        public int GetNumberInStorage(int itemId)
        {
            return _behaviour.GetNumberInStorage(itemId);
        }

        public int GetItemFromIndex(int index)
        {
            return _behaviour.GetItemFromIndex(index);
        }

        public string GetItemThumbnail(int itemId)
        {
            return _behaviour.GetItemThumbnail(itemId);
        }

        public string GetItemName(int itemId)
        {
            return _behaviour.GetItemName(itemId);
        }

        public string GetMoreItemThumbnail(int itemId)
        {
            return _behaviour.GetMoreItemThumbnail(itemId);
        }

        public string GetMoreItemName(int itemId)
        {
            return _behaviour.GetMoreItemName(itemId);
        }

        /// <summary>
        /// Refresh runs only after a successful discard and also refreshes the grid controller, so
        /// the title count and the cells show the removal.
        /// </summary>
        public bool DiscardItem(int itemId, int amount)
        {
            if (_behaviour.DiscardItem(itemId, amount))
            {
                Refresh();
                return true;
            }
            return false;
        }

        public static void Present(StorageViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type, 0);
        }

        public void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("StorageDialog", delegate (Dialog dialog)
            {
                // Pushes the currency HUD state when the dialog is created; OnViewHideBegin
                // removes it.
                Singleton<HUDStack>.Instance.Push(HUDStack.State.Currency);
                _storageView = dialog.GetComponent<StorageView>();
                _storageView.Configure(this);
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        /// <summary>
        /// Requires ShowView's callback to have set _storageView. The grid controller exists only
        /// after showing has begun, hence the null check.
        /// </summary>
        private void Refresh()
        {
            _partsNeededViewControllerPool.Refresh();
            _storageView.Configure(this);
            if (_storageCollectionViewController != null)
            {
                _storageCollectionViewController.Refresh();
            }
        }

        #region IViewHideBeginSubscriber implementation
        public void OnViewHideBegin(UnityEngine.GameObject view)
        {
            if (Singleton<HUDStack>.Instance != null)
            {
                Singleton<HUDStack>.Instance.Remove(HUDStack.State.Currency);
            }
        }
        #endregion

        #region IViewEventSubscriber implementation
        public void OnViewDismiss(GameObject view)
        {
            // The pool is cleared on dismissal; a later show fills it again through
            // InitializeItemViews.
            _partsNeededViewControllerPool.Clear();

            if (Singleton<ViewPresentationManager>.Instance != null)
            {
                Singleton<ViewPresentationManager>.Instance.Pop();
            }
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }
        #endregion

        #region IViewControllerPoolDelegate<PartsNeededItemViewController> implementation
        /// <summary>
        /// Each entry is created under the parts container with the part at the same index, so
        /// InitializeItemViews must set _partsContainer before the pool first makes entries.
        /// </summary>
        public PartsNeededItemViewController MakePoolableViewController(int index)
        {
            return new PartsNeededItemViewController(_partsContainer.gameObject, _behaviour.PartsForUpgrade[index], "PartsNeededItemCell");
        }

        /// <summary>
        /// A reused entry is pointed at the part now at that index, so the pool follows a changed
        /// parts list.
        /// </summary>
        public void RefreshPoolableViewController(PartsNeededItemViewController viewController, int index)
        {
            viewController.Part = _behaviour.PartsForUpgrade[index];
            viewController.Refresh();
        }

        public int PoolCount
        {
            get
            {
                return _behaviour.PartsForUpgrade.Count;
            }
        }
        #endregion

        public void PresentStorageCollectionView(StorageCollectionView collectionView)
        {
            _storageCollectionViewController = new StorageCollectionViewController(collectionView, this);
            StorageCollectionViewController.Present(_storageCollectionViewController);
        }

        /// <summary>
        /// The container is stored before the pool refresh because making entries reads it.
        /// </summary>
        public void InitializeItemViews(RectTransform partsContainer)
        {
            _partsContainer = partsContainer;
            _partsNeededViewControllerPool.Refresh();
        }

        public void OnBuyAllTapped()
        {
            // A failed purchase shows the not-enough-favor message instead of refreshing.
            if (_behaviour.BuyAllParts())
            {
                Refresh();
            }
            else
            {
                MessageViewController controller = new MessageViewController(AppSharedStrings.FailMessageTitle,
                    AppSharedStrings.FailMessageBodyNotEnoughFavor,
                    "MessageDialog",
                    null,
                    null,
                    null,
                    null);

                MessageViewController.Present(controller, ViewPresentation.Immediate);
            }
        }

        public void OnUpgradeStorageTapped()
        {
            // Only a successful upgrade refreshes the dialog.
            if (_behaviour.UpgradeStorage())
            {
                Refresh();
            }
        }

        public void OnShowPartInfo()
        {
            PartsInfoViewController.Present(new PartsInfoViewController(), Belsavel.UI.ViewPresentation.Immediate);
        }

        /// <summary>
        /// OnStorageClosed is raised right after the dialog's Hide is requested.
        /// </summary>
        public void OnCloseTapped()
        {
            _storageView.GetComponent<Dialog>().Hide();
            OnStorageClosed();
        }
    }
}
