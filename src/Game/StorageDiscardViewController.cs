/*
 * Runs the discard confirmation for one storage item. The constructor copies the item's name and
 * thumbnail from the collection controller. Present queues ShowView on the
 * ViewPresentationManager; ShowView creates the "StorageConfirmDiscardDialog", configures its view
 * and subscribes for dismissal. Confirming discards the whole recorded amount and hides the dialog
 * only if the discard succeeded. Dismissal pops the presentation queue.
 */
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    public class StorageDiscardViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private StorageCollectionViewController _collectionController;
        private StorageDiscardView _view;

        private string _itemName;
        private string _thumbnail;
        private int _amount;
        private int _itemId;

        /// <summary>
        /// Name and thumbnail are read once here, so the dialog shows them as they were when the
        /// remove button was tapped.
        /// </summary>
        public StorageDiscardViewController(StorageCollectionViewController inController, int itemId, int amount)
        {
            _collectionController = inController;
            _itemName = inController.GetItemName(itemId);
            _thumbnail = inController.GetItemThumbnail(itemId);
            _itemId = itemId;
            _amount = amount;
        }

        public string ItemName
        {
            get
            {
                return _itemName;
            }
        }

        public string Thumbnail
        {
            get
            {
                return _thumbnail;
            }
        }

        public int Amount
        {
            get
            {
                return _amount;
            }
        }

        public static void Present(StorageDiscardViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type, 0);
        }

        public void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("StorageConfirmDiscardDialog", delegate (Dialog dialog)
            {
                _view = dialog.GetComponent<StorageDiscardView>();
                _view.Configure(this);
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        #region IViewEventSubscriber implementation
        public void OnViewDismiss(GameObject view)
        {
            if (Singleton<ViewPresentationManager>.Instance != null)
            {
                Singleton<ViewPresentationManager>.Instance.Pop();
            }
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }
        #endregion

        public void OnDiscardTapped()
        {
            // On failure the dialog stays open. On success the collection controller has already
            // refreshed the grid before the dialog hides.
            if (_collectionController.DiscardItem(_itemId, _amount))
            {
                OnClosedTapped();
            }
        }

        public void OnClosedTapped()
        {
            // Requires ShowView's callback to have run, since _view is set only there.
            _view.GetComponent<Dialog>().Hide();
        }
    }
}
