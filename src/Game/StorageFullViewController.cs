/*
 * Presents the "StorageFullSlider", reusing an existing instance when the view manager has one,
 * and reports each dismissal to an action supplied by the caller. CloseSlider hides the slider and
 * forgets it, so a timed close, a close tap and an upgrade tap hide it at most once per show.
 * Upgrading closes the slider and queues the storage dialog for the board's default storage cell.
 */
using Belsavel.UI;
using UnityEngine;
using Belsavel.CellBoard;

namespace Belsavel.Game
{
    public class StorageFullViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private ReusableView _reusableSliderView;
        /// <summary>
        /// Run on each dismissal, after the presentation queue is popped and before the controller
        /// unsubscribes.
        /// </summary>
        private System.Action _onDismissAction;

        public StorageFullViewController(System.Action onDismissAction)
        {
            _onDismissAction = onDismissAction;
        }

        public static void Present(StorageFullViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type, 0);
        }

        void ShowView()
        {
            ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("StorageFullSlider", delegate(ReusableView reusableView)
            {
                _reusableSliderView = reusableView;
                StorageFullView view = reusableView.GetComponent<StorageFullView>();
                view.Configure(this);
                _reusableSliderView.SubscribeToViewEvents(this);
                _reusableSliderView.Show();
            });
        }

        #region IViewEventSubscriber implementation
        public void OnViewDismiss(GameObject view)
        {
            if (Singleton<ViewPresentationManager>.Instance != null)
            {
                Singleton<ViewPresentationManager>.Instance.Pop();
            }

            _onDismissAction();

            view.GetComponent<ReusableView>().UnsubscribeToViewEvents(this);
        }
        #endregion

        /// <summary>
        /// Clearing the reference makes a second call do nothing until ShowView sets a slider
        /// again.
        /// </summary>
        public void CloseSlider()
        {
            if (_reusableSliderView != null)
            {
                _reusableSliderView.Hide();
                _reusableSliderView = null;
            }
        }

        public void OnUpgradeTapped()
        {
            // Closes the slider first, then queues the storage dialog with immediate presentation.
            CloseSlider();
            ShowStorageView();
        }

        private void ShowStorageView()
        {
            StorageCellBehaviour behaviour = BoardStorageManager.Instance.GetDefaultStorageCell();
            StorageViewController controller = new StorageViewController(behaviour);
            StorageViewController.Present(controller, Belsavel.UI.ViewPresentation.Immediate);
        }
    }
}
