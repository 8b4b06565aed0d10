/*
 * Self-closing message slider. It shows a message and image, then closes after _dismissDelay
 * seconds from the start of showing, or sooner when close is clicked. It registers with
 * ViewShowHideHelper in Awake and unregisters in OnDestroy to receive show and dismiss events.
 */
using Belsavel.Core;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Belsavel.UI
{
	public class MessageSliderView : MonoBehaviour, IConfigurable<MessageSliderViewController>, IViewEventSubscriber, IViewShowBeginSubscriber, IViewDismissSubscriber
	{
		[SerializeField]
		private float _dismissDelay;
		
		[SerializeField]
		private FontController _messageLabel;
		
		[SerializeField]
		private Image _imageView;
		
		private MessageSliderViewController _controller;
		
		void Awake()
		{
			this.GetRequiredComponent<ViewShowHideHelper>().Subscribe( this );
		}
		
		void OnDestroy()
		{
			this.GetRequiredComponent<ViewShowHideHelper>().Unsubscribe( this );
		}

		public void Configure( MessageSliderViewController data )
		{
			_controller = data;
			_messageLabel.text = _controller.MessageText;
			
			_imageView.AsyncLoadSprite( _controller.ImagePath );
		}
		
		public void OnViewShowBegin( GameObject view )
		{
			// A new timer starts each time showing begins, so a reused slider gets a fresh delay.
			StartCoroutine( DismissAfterDelay( _dismissDelay ) );
		}
		
		private IEnumerator DismissAfterDelay( float delay )
		{
			yield return new WaitForSeconds( delay );
			// Skips the close if the view was dismissed while waiting, since OnViewDismiss clears
			// _controller.
			if( _controller != null )
				_controller.CloseSlider();
		}
		
		public void OnViewDismiss(GameObject view)
		{
			// After dismiss, a click would dereference null; the pending timer checks for it.
			_controller = null;
		}
		
		public void OnCloseClicked()
		{
			_controller.CloseSlider();
		}
	}
}
