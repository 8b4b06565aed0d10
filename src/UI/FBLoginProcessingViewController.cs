using UnityEngine;


using Soomla.Profile;
using Belsavel.Core;

namespace Belsavel.UI
{
	public class FBLoginProcessingViewController : IViewEventSubscriber, IViewDismissSubscriber
	{
		/// <summary>
		/// At most one processing dialog at a time; Present is ignored while _instance is set.
		/// </summary>
		private static FBLoginProcessingViewController _instance;
		private Dialog _dialog;

		private string _dialogName;

		/// <summary>
		/// Set by Dismiss when login ends before the dialog finishes loading.
		/// </summary>
		private bool _doNotShow;

		public FBLoginProcessingViewController( string dialogName="FBLoginProcessingDialog" )
		{
			_dialogName = dialogName;
			_doNotShow = false;
		}

		// Public method (to present view)
		public static void Present( FBLoginProcessingViewController controller, ViewPresentation type )
		{
			if( _instance == null )
			{
				_instance = controller;
				Singleton<ViewPresentationManager>.Instance.Push( _instance.ShowView, type, 0f );
			}
		}

		// Private
		void ShowView()
		{
			ViewManagerRegistry.MainViewManager.Create<Dialog>( _dialogName, delegate( Dialog dialog )
			{
				// If dismissed during loading, the dialog is never shown or subscribed, so
				// OnViewDismiss will not run; the presentation is popped, the dialog destroyed and
				// _instance cleared here instead.
				if( !_doNotShow )
				{
					this._dialog = dialog;
						
					this._dialog.SubscribeToViewEvents( this );
					
					// Back button does nothing while login is in progress.
					this._dialog.GetOrAddComponent<AndroidBackNoOpBehavior>();
					
					this._dialog.Show();
						
					// listen for cancel, fail, and success events
					ProfileEvents.OnLoginCancelled += FBLoginCanceled;
					ProfileEvents.OnLoginFailed += FBLoginFailed;
					ProfileEvents.OnLoginFinished += FBLoggedIn;
				}
				else
				{
					if( Singleton<ViewPresentationManager>.Instance != null )
					{
						Singleton<ViewPresentationManager>.Instance.Pop();
					}
					Object.Destroy( dialog.gameObject );

					// Clear out our instance to allow future login processing dialog calls
					_instance = null;
				}
			});
		}

		// *******************
		// FB Login Callbacks
		// *******************
		private void FBLoginCanceled( Provider provider, string payload )
		{
			FBLoginProcessingViewController.Dismiss();
		}
		
		private void FBLoginFailed( Provider provider, string message, string payload )
		{
			FBLoginProcessingViewController.Dismiss();
		}
		
		private void FBLoggedIn( UserProfile profile, string payload )
		{
			FBLoginProcessingViewController.Dismiss();
		}
		
		/// <summary>
		/// Static so the login callbacks can close whichever instance is active.
		/// </summary>
		public static void Dismiss()
		{
			if( _instance != null )
			{
				if( _instance._dialog != null )
				{
					_instance._dialog.Hide();
				}
				else
				{
					// Flag to not show dialog since Dismiss called before it finishes loading
					_instance._doNotShow = true;
				}
			}
		}
		
		#region IViewEventSubscriber
		public void OnViewDismiss(GameObject view)
		{
			// Unsubscribe from login events.
			ProfileEvents.OnLoginCancelled -= FBLoginCanceled;
			ProfileEvents.OnLoginFailed -= FBLoginFailed;
			ProfileEvents.OnLoginFinished -= FBLoggedIn;
			
			if( Singleton<ViewPresentationManager>.Instance != null )
			{
				Singleton<ViewPresentationManager>.Instance.Pop();
			}

			// View will be destroyed so lets clear our Dialog reference.
			_dialog.UnsubscribeToViewEvents( this );
			_dialog = null;

			// Clear out our instance to allow future login processing dialog calls
			_instance = null;
		}	
		#endregion
	}
}
