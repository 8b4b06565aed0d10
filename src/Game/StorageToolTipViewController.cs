/*
 * Shows the tooltip popup for one stored item. The popup is created directly rather than through
 * the presentation queue. The name and thumbnail come from the collection controller's get-more
 * lookups each time they are read. On dismissal it unsubscribes and then calls the dismissal
 * action, so the collection controller learns the tooltip is gone and can open a pending one.
 */
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    public class StorageToolTipViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private StorageToolTipView _view;
        private int _itemId;
        private StorageCollectionViewController _collectionController;
        private System.Action _onDismissAction;

        public StorageToolTipViewController(int itemId, RectTransform followTarget, StorageCollectionViewController inController, System.Action onDismissAction)
        {
            _itemId = itemId;
            _collectionController = inController;
            _onDismissAction = onDismissAction;
        }

        /// <summary>
        /// Looked up on each read rather than stored, so it reflects the behaviour's current
        /// answer.
        /// </summary>
        public string ItemThumbnail
        {
            get
            {
                return _collectionController.GetMoreItemThumbnail(_itemId);
            }
        }

        public string ItemName
        {
            get
            {
                return _collectionController.GetMoreItemName(_itemId);
            }
        }

        public static void Present(StorageToolTipViewController controller)
        {
            controller.ShowView();
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Popup>("StorageItemInfoView", delegate (Popup popup)
            {
                _view = popup.GetComponent<StorageToolTipView>();
                _view.Configure(this);
                popup.SubscribeToViewEvents(this);
                popup.Show();
            });
        }

        #region IViewEventSubscriber implementation
        public void OnViewDismiss(GameObject view)
        {
            view.GetComponent<Popup>().UnsubscribeToViewEvents(this);
            // Runs after unsubscribing, because the action may at once create and present a new
            // tooltip for another cell.
            _onDismissAction();
        }
        #endregion

        public void OnGetMoreTapped()
        {
            DismissToolTip();
        }

        public void DismissToolTip()
        {
            // _view is set only after the popup is created, so a dismiss request before then does
            // nothing.
            if (_view != null)
            {
                _view.GetComponent<Popup>().Hide();
            }
        }
    }
}
