/*
 * Holds a slider's message text and image path, and queues its presentation. ShowView reuses or
 * creates the "MessageSlider" view, configures it with this controller, subscribes, and shows it.
 * CloseSlider hides the view once. OnViewDismiss pops the presentation and unsubscribes from the
 * reusable view.
 */
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
	public class MessageSliderViewController : IViewEventSubscriber, IViewDismissSubscriber
	{
		private ReusableView _reusableSliderView;
		private string _messageText;
		private string _imagePath;
		
		public MessageSliderViewController( string message, string image )
		{
			_messageText = message;
			_imagePath = image;
		}
	
		public string MessageText
		{
			get { return _messageText; }
		}
	
		public string ImagePath
		{
			get { return _imagePath; }
		}
		
		//Public method (to present view)
		public static void Present( MessageSliderViewController controller, ViewPresentation type )
		{
			Singleton<ViewPresentationManager>.Instance.Push( controller.ShowView, type, 0f );
		}
		
		void ShowView()
		{
			ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>( "MessageSlider", delegate( ReusableView reusableView ) {
				MessageSliderView sliderView = reusableView.GetComponent<MessageSliderView>();
				sliderView.Configure( this );

				// Kept so CloseSlider can hide this view later.
				_reusableSliderView = reusableView;
				_reusableSliderView.SubscribeToViewEvents( this );
				_reusableSliderView.Show();
			});
		}
		
		#region IViewEventSubscriber
		public void OnViewDismiss( GameObject view )
		{
			if( Singleton<ViewPresentationManager>.Instance != null )
			{
				Singleton<ViewPresentationManager>.Instance.Pop();
			}
			
			view.GetComponent<ReusableView>().UnsubscribeToViewEvents( this );
		}
		#endregion
		
		#region MessageSliderView Methods
		public void CloseSlider()
		{
			// The timer and the close button can both call this. Clearing the reference after Hide
			// makes the second call do nothing.
			if( _reusableSliderView != null )
			{
				_reusableSliderView.Hide();
				_reusableSliderView = null;
			}
		}
		#endregion
	}
}
