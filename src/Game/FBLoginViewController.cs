/*
 * Presents the social login dialog, always with rewards shown and SocialPointsCap as the amount.
 * On a login press, if not yet connected, it shows a processing dialog and starts the login.
 * Success closes this dialog and presents the reward dialog. Failure presents the failure dialog.
 * If already connected, the press just closes the dialog and gives no reward.
 */
using System.Collections.Generic;
using UnityEngine;

using Belsavel.UI;
using Belsavel.Social;

namespace Belsavel.Game {
	public class FBLoginViewController : IViewEventSubscriber, IViewHideBeginSubscriber, IViewDismissSubscriber {
		private FBLoginView _loginView;
		
		// Public method (to present view)
		public static void Present(FBLoginViewController controller, ViewPresentation type) {
			Singleton<ViewPresentationManager> .Instance.Push( controller.ShowView, type, 0f);
		}
		
		void ShowView() {
			ViewManagerRegistry.MainViewManager.Create<Dialog>("FBLoginDialog", delegate(Dialog dialog) {
				
				Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);
				
				this._loginView = dialog.GetComponent<FBLoginView>();
				this._loginView.Configure(new FBLoginViewConfig {
					controller = this,
					showRewards = true,
					rewardAmount = Singleton<AppConstants>.Instance.SocialPointsCap
				});
				
				dialog.SubscribeToViewEvents(this);
				dialog.Show();
			});
		}
		
		#region IViewEventSubscriber
		public void OnViewHideBegin(GameObject view) {}
		
		public void OnViewDismiss(GameObject view) {
			if (Singleton<ViewPresentationManager>.Instance != null) {
				Singleton<ViewPresentationManager>.Instance.Pop();
			}
			
			if (Singleton<HUDStack>.Instance != null) {
				Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);
			}
			
			view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
		}
		#endregion
		
		#region FBLoginView Interface
		public void CloseDialog() {
			this._loginView.GetComponent<Dialog>().Hide();
		}
		
		public void FBLogin() {
			if (!Singleton<FacebookHelper>.Instance.IsConnected) {
				var controller = new FBLoginProcessingViewController("FBLoginProcessingDialog");
				// Present does nothing if a processing dialog is already active, since that
				// controller keeps a single static instance.
				FBLoginProcessingViewController.Present(controller, ViewPresentation.Immediate);
				// Success closes this dialog and gives the reward; on failure or cancel it stays open.
				Singleton<FacebookHelper>.Instance.Login(FBLoginSuccess, FBLoginFailure);
			}
			else {
				CloseDialog();
			}
		}
		#endregion
		
		// FB Login callbacks
		public void FBLoginSuccess(FBUserProfile profile) {
			// The dialog is closed before the reward dialog is queued, so only the reward dialog
			// remains for the player.
			CloseDialog();
			FBLoginRewardViewController.Present(new FBLoginRewardViewController(), ViewPresentation.Immediate);
		}
		
		public void FBLoginFailure(string message) {
			FBLoginFailureViewController.Present(new FBLoginFailureViewController(), ViewPresentation.Immediate);
		}
	}
}
