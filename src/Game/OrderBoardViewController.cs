using Belsavel.UI;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
    public class OrderBoardViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        OrderBoardView _orderBoardView;

        public static void Present(OrderBoardViewController controller, ViewPresentation type)
        {
            // Tell the presenter to push the request to create contoller
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        void ShowView()
        {
            // Create your own dialog and pass this "OrderBoardViewController" as delegate
            ViewManagerExtensions.Create<Dialog>(ViewManagerRegistry.MainViewManager, "OrderBoardDialog", delegate(Dialog dialog)
            {
                // The HUD is hidden while the board is open. Every Push here must be matched by
                // the Remove in OnViewDismiss, or the HUD stays hidden.
                Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);

                _orderBoardView = dialog.GetComponent<OrderBoardView>();
                _orderBoardView.Configure(this);

                // Subscribe to event handlers when closeing
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }
            
        /// <summary>
        /// Undoes ShowView in reverse: releases the presenter slot, restores the HUD, then stops
        /// receiving events.
        /// </summary>
        public void OnViewDismiss(GameObject view)
        {
            // Tell the presenter to free the resource
            if(ViewPresentationManager.Instance != null)
            {
                ViewPresentationManager.Instance.Pop();
            }

            if(Singleton<HUDStack>.Instance != null)
            {
                Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);
            }

            // unsubsribe
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }
            
        /// <summary>
        /// Passes this controller as the parent of a new collection controller, which presents
        /// itself without going through the presenter queue.
        /// </summary>
        public void PresentCollectionViewController(OrderBoardCollectionView collectionView)
        {
            // create controller, present
            OrderBoardCollectionViewController controller = new OrderBoardCollectionViewController(collectionView,this);
            OrderBoardCollectionViewController.Present (controller);
        }
    }
}
