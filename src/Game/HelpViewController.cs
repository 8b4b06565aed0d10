/*
 * Queues the help dialog through the shared presentation manager, then creates and shows it when
 * its turn comes. On dismissal it pops the manager's queue and drops its own event subscription.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.Quests;
using Belsavel.Core;

namespace Belsavel.Game
{
    public class HelpViewController : IViewEventSubscriber, IViewDismissSubscriber
    {

    	public static void Present(HelpViewController controller, ViewPresentation type)
    	{
    		Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
    	}
    	
    	private void ShowView()
    	{
            ViewManagerRegistry.MainViewManager.Create<Dialog>("HelpDialog", dialog => {
    			dialog.SubscribeToViewEvents(this);
    			dialog.Show();
    		});
    	}

    	public void OnViewDismiss(GameObject view)
    	{
    		// The singleton may already be gone during teardown, so the pop is skipped then.
    		if (Singleton<ViewPresentationManager>.Instance != null)
    		{
    			Singleton<ViewPresentationManager>.Instance.Pop();
    		}
    		view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
    	}
    }
}
