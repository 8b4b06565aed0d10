/*
 * Manages the social dialog's lifetime. Present queues ShowView with the presentation manager.
 * ShowView creates the dialog, pushes the Social HUD state, subscribes to profile login and logout
 * events and wires up the SocialView; OnViewDismiss undoes each of those steps. The SocialView's
 * Start later calls PresentCollectionViewController, so the list controller exists only from then
 * on. A login reloads the list data, while logout and other refreshes go straight to the view.
 */
using UnityEngine;
using Belsavel.Items;
using Belsavel.UI;
using Belsavel.Game;
using Belsavel.Core;
using Soomla.Profile;

namespace Belsavel.Social
{
	public class SocialViewController : IViewEventSubscriber, IViewHideBeginSubscriber, IViewDismissSubscriber
	{
        SocialView _socialView;
		SocialItemCollectionViewController _collectionViewController;

		public static void Present(SocialViewController controller, ViewPresentation type)
		{
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
		}
		
		private void ShowView()
		{
			ViewManagerExtensions.Create<Dialog>(ViewManagerRegistry.MainViewManager, "SocialDialog", (dialog) => 
			{
				Singleton<HUDStack>.Instance.Push(HUDStack.State.Social);
				ProfileEvents.OnLoginFinished += FBLoggedIn;
				ProfileEvents.OnLogoutFinished += FBLoggedOut;
				_socialView = dialog.GetComponent<SocialView>();
				_socialView.Configure(this);
				dialog.SubscribeToViewEvents(this);
				dialog.Show();
			});
		}
		
		private void FBLoggedIn (UserProfile profile, string payload)
		{
			// Rebuilds the lists and refetches friends, which shows the processing dialog again;
			// PresentCollectionViewController must already have run.
			_collectionViewController.RefreshData();
		}
		
		private void FBLoggedOut (Provider provider)
		{
			Refresh();
		}
		
		public bool ShowFBLoginReward ()
		{
			return true;
		}
		
		public int FBLoginReward ()
		{
			// The reward shown is the SocialPointsCap constant.
			return Singleton<AppConstants>.Instance.SocialPointsCap;
		}
		
		public void FBLogin ()
		{
			// When already connected, this only refreshes the view.
			if(!IsFBConnected())
			{
				FBLoginProcessingViewController.Present(new FBLoginProcessingViewController("FBLoginProcessingDialog"), ViewPresentation.Immediate);
				Singleton<FacebookHelper>.Instance.Login(FBLoginSuccess);
			}
			else
				Refresh();
		}

		public void FBLoginSuccess(FBUserProfile profile)
		{
		}
		
		public void Refresh ()
		{
			_socialView.Refresh();
		}
		
		public void CloseDialog ()
		{
			_socialView.GetComponent<Dialog>().Hide();
		}

		public void PresentCollectionViewController(SocialItemCollectionView collectionView)
		{
			_collectionViewController = new SocialItemCollectionViewController(collectionView, this);
		}

		public void OnViewHideBegin(GameObject view)
		{
		}
		
		public void OnViewDismiss(GameObject view)
		{
			ProfileEvents.OnLoginFinished -= FBLoggedIn;
			ProfileEvents.OnLogoutFinished -= FBLoggedOut;
			// The Pop pairs with the Push in Present, and the HUD removal pairs with the push in
			// ShowView.
			if(Singleton<ViewPresentationManager>.Instance != null)
				Singleton<ViewPresentationManager>.Instance.Pop();
			
			if(Singleton<HUDStack>.Instance != null)
				Singleton<HUDStack>.Instance.Remove(HUDStack.State.Social);
			view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
		}

		public bool IsFBConnected()
		{
			return Singleton<FacebookHelper>.Instance.IsConnected;
		}
	}
}
