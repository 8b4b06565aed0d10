/*
 * Shows a coming-soon dialog whose close button hides it through the controller. Present queues
 * ShowView, which creates the dialog, configures the view with the controller, subscribes to view
 * events and shows it. Dismissal pops the presentation stack and unsubscribes the controller
 * through ViewShowHideHelper.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.UI
{
	public class SocialComingSoonView : MonoBehaviour, IConfigurable<SocialComingSoonViewController> {
		
		SocialComingSoonViewController _controller;
		
		public void Configure(SocialComingSoonViewController inputController)
		{
			_controller = inputController;
		}
		
		public void OnClosePressed()
		{
			// Needs Configure to have run, since _controller is only set there.
			_controller.CloseDialog();
		}
	}

	public class SocialComingSoonViewController : IViewEventSubscriber, IViewDismissSubscriber
	{
		SocialComingSoonView _comingSoonView;
		
		public static void Present(SocialComingSoonViewController controller, ViewPresentation type)
		{
			Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
		}
		
		void ShowView()
		{
			ViewManagerRegistry.MainViewManager.Create<Dialog>("SocialComingSoonDialog", (Dialog dialog) => {
				_comingSoonView = dialog.GetComponent<SocialComingSoonView>();
				_comingSoonView.Configure(this);
				
				dialog.SubscribeToViewEvents(this);
				dialog.Show();
			});
		}
		
		public void OnViewDismiss(GameObject view)
		{
		
			// Balances the Push in Present; the singleton is checked for null first.
			if (Singleton<ViewPresentationManager>.Instance != null) {
				Singleton<ViewPresentationManager>.Instance.Pop();
			}
			
			view.GetComponent<ViewShowHideHelper>().Unsubscribe(this);
		}
	
		public void CloseDialog()
		{
			// Hide leads to OnViewDismiss, which does the cleanup.
			_comingSoonView.GetComponent<Dialog>().Hide();
		}
		
	}
}
