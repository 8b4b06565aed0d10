using UnityEngine;
using Belsavel.UI;
using Belsavel.Quests;
using Belsavel.Core;

namespace Belsavel.Game
{
    public class HelpViewController
    {

    	/// <summary>
    	/// Queued through the presentation manager like the other dialogs.
    	/// </summary>
    	public static void Present(HelpViewController controller, ViewPresentation type)
    	{
    		Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
    	}
    	
    	private void ShowView()
    	{
            // Registers no dismiss handler, so it pushes no HUD state and pops nothing.
            ViewManagerRegistry.MainViewManager.Create<Dialog>("HelpDialog", dialog => {
    			dialog.Show();
    		});
    	}
    }
}
