/*
 * Shows one dialog through the shared presentation queue. Present pushes ShowView onto the
 * ViewPresentationManager, and ShowView creates the "5StarComingSoonDialog" and subscribes this
 * controller to it. Dismissal pops the queue and drops the subscription.
 */
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    public class StarRatingViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        public static void Present(StarRatingViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type, 0f);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("5StarComingSoonDialog", delegate(Dialog dialog)
            {
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            // The singleton can be null here; then the pop is skipped but the unsubscribe still
            // runs.
            if (Singleton<ViewPresentationManager>.Instance != null)
            {
                Singleton<ViewPresentationManager>.Instance.Pop();
            }
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }
    }
}
