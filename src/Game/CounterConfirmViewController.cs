/*
 * Controller for the counter's confirmation dialogs. It is built with a counter cell and the view
 * to show, serves as the data source for both quick-sell and discard views, and is shown through
 * the ViewPresentationManager queue. When shown, it reuses or creates the named dialog, configures
 * its view, hooks the tap handler and subscribes for dismissal. OnViewDismiss pops the queue and
 * unhooks the handlers. Selling and discarding act on the cell and hide the dialog only when the
 * cell reports success.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    public partial class CounterConfirmViewController : 
		ICounterConfirmDiscardViewDataSource,
        ICounterConfirmQuickSellViewDataSource,
        IViewEventSubscriber,
        IViewDismissSubscriber
    {
        private Belsavel.UI.Dialog _dialog;
        private CounterCellBehaviour   _counterCellBehaviour;

        public enum CounterConfirmView
        {
            DiscardConfirmView,
            SellConfirmView
        }

        private CounterConfirmView _viewToShow;

        public CounterConfirmViewController(CounterCellBehaviour cellBehaviour, CounterConfirmView viewToShow)
        {
            _counterCellBehaviour = cellBehaviour;
            // The secondary item is captured once here, so the thumbnail and name reflect the item
            // the cell held when this controller was built.
            Item = _counterCellBehaviour.GetSecondaryItem();
            _viewToShow = viewToShow;
        }

        /// <summary>
        /// Push queues ShowView rather than calling it directly, so the dialog opens when the
        /// presentation manager runs that entry.
        /// </summary>
        public static void Present(CounterConfirmViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(
                controller.ShowView, type
            );
        }

        void ShowView()
        {
            switch (_viewToShow)
            {
                case CounterConfirmView.SellConfirmView :
                    ShowQuickSellView();
                    break;
                case CounterConfirmView.DiscardConfirmView :
                    ShowDiscardView();
                    break;
                default:
                    break;
            }
        }

        void Dismiss()
        {
        }

        public void OnViewDismiss(GameObject view)
        {
            if (Singleton<ViewPresentationManager>.Instance != null)
            {
                Singleton<ViewPresentationManager>.Instance.Pop();
            }


            // Removes this controller from the dialog's show/hide notifications, so a reused
            // dialog does not call it again on later dismissals.
            var helper = view.GetComponent<ViewShowHideHelper>();
            helper.Unsubscribe(this);

            // Handlers added in ShowQuickSellView and ShowDiscardView are removed here. Without
            // this, a reused dialog would keep calling this controller and stack a second handler
            // on the next show.
            var quickSellView = view.GetComponent<CounterConfirmQuickSellView>();
            if (quickSellView != null)
            {
                quickSellView.SellFavorTapped -= OnFavorSell;
            }

            var discardView = view.GetComponent<CounterConfirmDiscardView>();
            if (discardView != null)
            {
                discardView.DiscardTapped -= Discard;
            }
        }

        AppItemMessage Item { get; set; }

        public string ItemThumbnail
        {
            get { return Item.CellBoardItem.thumbnail; }
        }

        public string ItemName
        {
            get { return Item.BaseItem.name; }
        }

        public int ItemRewardValue
        {
            get { return _counterCellBehaviour.IncomeFromServingQuantity(); }
        }

        public int ItemCount
        {
            get { return _counterCellBehaviour.TotalOrderQuantity; }
        }

        /// <summary>
        /// Social and favor costs both return FertilizeCost, so the two labels show the same
        /// number.
        /// </summary>
        public int ItemSocialCost
        {
            get { return _counterCellBehaviour.FertilizeCost (); }
        }

        public int ItemFavorCost
        {
            get { return _counterCellBehaviour.FertilizeCost (); }
        }

        public void OnFavorSell()
        {
            // Fertilize reports whether the sale went through. On false the dialog stays open and
            // an immediate not-enough-favor alert is presented over it.
            if (_counterCellBehaviour.Fertilize ())
            {
                _dialog.Hide ();
                _dialog = null;
            } 
            else 
            {
                var failureAlert = new MessageViewController(
                    AppSharedStrings.FailMessageTitle,
                    AppSharedStrings.FailMessageBodyNotEnoughFavor
                );
                MessageViewController.Present (failureAlert, ViewPresentation.Immediate);
            }
        }

        public void Discard()
        {
            // A failed discard shows nothing and leaves the dialog open.
            if (_counterCellBehaviour.Discard ()) {
                _dialog.Hide ();
                _dialog = null;
            }
        }

        void ShowQuickSellView ()
        {
            // ReuseOrCreate may hand back a reused dialog; handlers are added on each show and
            // removed on dismiss.
            ViewManagerRegistry.MainViewManager.ReuseOrCreate<Belsavel.UI.Dialog> ("CounterConfirmQuickSellDialog",
            (dialog) => {
                // The dialog is kept so OnFavorSell and Discard can hide it once the cell action
                // succeeds.
                _dialog = dialog;

                CounterConfirmQuickSellView quickSellView = dialog.GetComponent<CounterConfirmQuickSellView> ();
                quickSellView.Configure (this);

                quickSellView.SellFavorTapped += OnFavorSell;

                dialog.SubscribeToViewEvents (this);
                dialog.Show ();
            } );
        }

        void ShowDiscardView()
        {
            ViewManagerRegistry.MainViewManager.ReuseOrCreate<Belsavel.UI.Dialog> ("CounterConfirmDiscardDialog",
            (dialog) => {
                _dialog = dialog;

                CounterConfirmDiscardView discardView = dialog.GetComponent<CounterConfirmDiscardView> ();
                discardView.Configure (this);

                discardView.DiscardTapped += Discard;

                dialog.SubscribeToViewEvents (this);
                dialog.Show ();
            } );
        }

    }
}
