/*
 * Presents the parts info dialog through the view presentation queue. ShowView creates the dialog,
 * hides the HUD, configures the view and subscribes to its events. Dismissal pops the queue and
 * removes the hidden-HUD state, undoing what showing pushed.
 */
using System.Collections.Generic;

using UnityEngine;

using Belsavel.UI;
using Belsavel.Rewards;
using Belsavel.Core;

namespace Belsavel.Game
{
	public class PartsInfoViewController : IViewEventSubscriber, IViewDismissSubscriber
	{
		private PartsInfoView					_partsInfoView;

		public static void Present(PartsInfoViewController controller, ViewPresentation type)
		{
			Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
		}

		private void ShowView()
		{
			ViewManagerRegistry.MainViewManager.Create<Dialog>("PartsInfoDialog", (Dialog dialog) => 
			{
				Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);
			
				_partsInfoView = dialog.GetComponent<PartsInfoView>();
				_partsInfoView.Configure(this);
				
				dialog.SubscribeToViewEvents(this);
				
				dialog.Show();
			});
		}

		public void OnViewDismiss(GameObject view)
		{
			// Each singleton is null-checked before use, so dismissal still unsubscribes when
			// either one is absent.
			if (Singleton<ViewPresentationManager>.Instance != null)
			{
				Singleton<ViewPresentationManager>.Instance.Pop();
			}
			if (Singleton<HUDStack>.Instance != null)
			{
				Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);
			}
	
			view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
		}
 

		public Dictionary<string,string> GetPartImageViews()
		{
			// Always empty, so the view turns every info slot off.
			return new Dictionary<string,string>();
		}
		
		public void CloseDialog()
		{		
			// Requires ShowView's callback to have run, since _partsInfoView is set there.
			_partsInfoView.GetComponent<Dialog>().Hide();
		}
	}
}
