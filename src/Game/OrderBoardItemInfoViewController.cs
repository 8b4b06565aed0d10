using Belsavel.UI;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
    public class OrderBoardItemInfoViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        OrderBoardItemInfoView _infoView;

        /// <summary>
        /// Nothing is created here. ShowView runs only when the presentation manager reaches this
        /// request in its queue.
        /// </summary>
        public static void Present(OrderBoardItemInfoViewController controller, ViewPresentation type)
        {
            // Tell the presenter to push the request to create contoller
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        void ShowView()
        {
            // just show the dealog
            ViewManagerExtensions.Create<Dialog>(ViewManagerRegistry.MainViewManager, "OrderBoardItemInfoSlider", delegate(Dialog dialog)
            {
                _infoView = dialog.GetComponent<OrderBoardItemInfoView>();
                _infoView.Configure(new OrderBoardItemInfoViewConfig { controller = this });

                // Subscribe to event handlers when closeing
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }
            
        /// <summary>
        /// Pop must balance the Push made in Present. The null check covers a manager that is
        /// already gone, such as during teardown.
        /// </summary>
        public void OnViewDismiss(GameObject view)
        {
            // Tell the presenter to free the resource
            if(ViewPresentationManager.Instance != null)
            {
                ViewPresentationManager.Instance.Pop();
            }

            // unsubsribe
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }

        //////////////////////////////////////////////////////////////////////////
		// Dialog Events

        public void CookRecipe()
        {
            Debug.Log("OnCookButtonPressed");
        }
    }
}
