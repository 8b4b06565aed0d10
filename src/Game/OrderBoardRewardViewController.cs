/*
 * Shows the order board reward dialog and reports the claim to whoever created it. Present queues
 * ShowView with the presentation manager. ShowView creates "OrderBoardRewardDialog", pushes the
 * CoinsExp HUD state, configures the view and subscribes for dismissal. CollectReward invokes the
 * delegate given to the constructor. OnViewDismiss pops the presentation queue, removes the HUD
 * state and drops the delegate.
 */
using Belsavel.UI;
using Belsavel.Core;
using UnityEngine;
using System;

namespace Belsavel.Game
{
    public class OrderBoardRewardViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        OrderBoardRewardView _rewardView;
        /// <summary>
        /// The constructor always overwrites the empty default, so a null argument leaves this
        /// field null.
        /// </summary>
        Action _rewardClaimedDelegate = delegate() {};

        public OrderBoardRewardViewController(Action rewardClaimedDelegate)
        {
            _rewardClaimedDelegate = rewardClaimedDelegate;
        }

        public static void Present(OrderBoardRewardViewController controller, ViewPresentation type)
        {
            // Tell the presenter to push the request to create contoller
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        void ShowView()
        {
            // Create your own dialog and pass this "OrderBoardRewardViewController" as delegate 
            ViewManagerExtensions.Create<Dialog>(ViewManagerRegistry.MainViewManager, "OrderBoardRewardDialog", delegate(Dialog dialog)
            {
                // Paired with the Remove of the same state in OnViewDismiss.
                Singleton<HUDStack>.Instance.Push(HUDStack.State.CoinsExp);

                _rewardView = dialog.GetComponent<OrderBoardRewardView>();
                _rewardView.Configure(new OrderBoardRewardViewConfig { controller = this });

                // Subscribe to event handlers when closeing
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            // Tell the presenter to free the resource
            if(ViewPresentationManager.Instance != null)
            {
                ViewPresentationManager.Instance.Pop();
            }

            if(Singleton<HUDStack>.Instance != null)
            {
                Singleton<HUDStack>.Instance.Remove(HUDStack.State.CoinsExp);
            }

            // unsubsribe
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);

            // Releases the creator's callback once the dialog is gone, so CollectReward has to run
            // before dismissal.
            _rewardClaimedDelegate = null;
        }

        //////////////////////////////////////////////////////////////////////////
		// Dialog Events
        public void CollectReward()
        {
            _rewardClaimedDelegate.Invoke();
        }
    }
}
