/*
 * Queues the login-failure dialog with the presentation manager, loads it, and hides the HUD while
 * it is up. It also links the dialog's view back to this controller. OnViewDismiss undoes both
 * pushes made in ShowView: it pops the presentation and removes the Hidden HUD state, then
 * unsubscribes.
 */
using UnityEngine;
using Belsavel.UI;

namespace Belsavel.Game {
	public class FBLoginFailureViewController : IViewEventSubscriber, IViewHideBeginSubscriber, IViewDismissSubscriber {
		private FBLoginFailureView _failView;
		
		// Public method (to present view)
		public static void Present(FBLoginFailureViewController controller, ViewPresentation type) {
			Singleton<ViewPresentationManager> .Instance.Push( controller.ShowView, type, 0f);
		}
		
		void ShowView() {
			ViewManagerRegistry.MainViewManager.Create<Dialog>("FBLoginFailedDialog", delegate(Dialog dialog) {
				
				Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);
				
				this._failView = dialog.GetComponent<FBLoginFailureView>();
				this._failView.Configure(this);
				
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
		
		#region FBLoginFailureView Interface
		public void CloseDialog() {
			// Hiding leads to OnViewDismiss, which does the cleanup. This only works after
			// ShowView's callback has run, because _failView is set only there.
			this._failView.GetComponent<Dialog>().Hide();
		}
		#endregion
	}
}
