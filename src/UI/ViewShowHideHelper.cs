using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// Shows and hides its view and tells the subscribers. A show activates the view, then sends
	/// ShowBegin, runs the view's IViewShowHideDelegate (an animation) or nothing, and sends ShowEnd
	/// when that finishes. A hide sends HideBegin, runs the delegate, deactivates the view and sends
	/// HideEnd. ViewDismiss sends Dismiss once per show. Each subscriber is called through the
	/// IView*Subscriber interfaces it implements, over a copy of the list, so a subscriber may
	/// unsubscribe while it is called.
	/// </summary>
	[DisallowMultipleComponent]
	public class ViewShowHideHelper : MonoBehaviour
	{
		private enum ViewState
		{
			Hidden,
			Showing,
			Shown,
			Hiding
		}

		private readonly List<IViewEventSubscriber> _subscribers = new List<IViewEventSubscriber>();
		private ViewState _state = ViewState.Hidden;
		private bool _dismissed;

		/// <summary>
		/// The delegate whose completion callbacks lead here. An animator delegate adds a callback
		/// on every assignment, so each delegate is given them only once.
		/// </summary>
		private IViewShowHideDelegate _hookedDelegate;

		public void Subscribe(IViewEventSubscriber subscriber)
		{
			if (subscriber != null && !_subscribers.Contains(subscriber))
			{
				_subscribers.Add(subscriber);
			}
		}

		public void Unsubscribe(IViewEventSubscriber subscriber)
		{
			_subscribers.Remove(subscriber);
		}

		/// <summary>
		/// Does nothing while the view is already showing or shown; a view that is hiding is shown
		/// again, and its hide never ends.
		/// </summary>
		public void DoShowView()
		{
			if (_state == ViewState.Showing || _state == ViewState.Shown)
			{
				return;
			}

			_state = ViewState.Showing;
			_dismissed = false;

			// Through the view manager when there is one, so a detach still pending from this
			// frame is cancelled.
			var viewManager = transform.parent != null ? transform.parent.GetComponent<ViewManager>() : null;
			if (viewManager != null)
			{
				viewManager.AttachView(gameObject);
			}
			else
			{
				gameObject.SetActive(true);
			}

			Dispatch<IViewShowBeginSubscriber>(subscriber => subscriber.OnViewShowBegin(gameObject));

			// A subscriber may have hidden the view again.
			if (_state != ViewState.Showing)
			{
				return;
			}

			var showHideDelegate = HookedDelegate();
			if (showHideDelegate != null)
			{
				showHideDelegate.BeginViewDelegateShow();
			}
			else
			{
				OnShowComplete();
			}
		}

		/// <summary>
		/// Does nothing while the view is hidden or already hiding.
		/// </summary>
		public void DoHideView()
		{
			if (_state == ViewState.Hidden || _state == ViewState.Hiding)
			{
				return;
			}

			_state = ViewState.Hiding;

			Dispatch<IViewHideBeginSubscriber>(subscriber => subscriber.OnViewHideBegin(gameObject));

			if (_state != ViewState.Hiding)
			{
				return;
			}

			var showHideDelegate = HookedDelegate();
			if (showHideDelegate != null)
			{
				showHideDelegate.BeginViewDelegateHide();
			}
			else
			{
				OnHideComplete();
			}
		}

		/// <summary>
		/// Ends the view's show/hide state and tells the dismiss subscribers, once until the view
		/// is shown again; later calls (a hide end followed by the view's destruction) do nothing.
		/// </summary>
		public void ViewDismiss()
		{
			_state = ViewState.Hidden;
			if (_dismissed)
			{
				return;
			}

			_dismissed = true;
			Dispatch<IViewDismissSubscriber>(subscriber => subscriber.OnViewDismiss(gameObject));
		}

		/// <summary>
		/// The view's current delegate, looked up at each show and hide since one may be removed
		/// (DialogHideWithoutAnimation does), given this helper's callbacks the first time.
		/// </summary>
		private IViewShowHideDelegate HookedDelegate()
		{
			var showHideDelegate = GetComponent<IViewShowHideDelegate>();
			if (showHideDelegate != null && !ReferenceEquals(showHideDelegate, _hookedDelegate))
			{
				_hookedDelegate = showHideDelegate;
				showHideDelegate.OnViewDelegateShowComplete = OnShowComplete;
				showHideDelegate.OnViewDelegateHideComplete = OnHideComplete;
			}

			return showHideDelegate;
		}

		private void OnShowComplete()
		{
			// A completion that arrives after a hide started, or twice, is ignored.
			if (_state != ViewState.Showing)
			{
				return;
			}

			_state = ViewState.Shown;
			Dispatch<IViewShowEndSubscriber>(subscriber => subscriber.OnViewShowEnd(gameObject));
		}

		private void OnHideComplete()
		{
			if (_state != ViewState.Hiding)
			{
				return;
			}

			_state = ViewState.Hidden;
			gameObject.SetActive(false);
			Dispatch<IViewHideEndSubscriber>(subscriber => subscriber.OnViewHideEnd(gameObject));
		}

		private void Dispatch<T>(System.Action<T> call) where T : class
		{
			foreach (var subscriber in _subscribers.ToArray())
			{
				var typedSubscriber = subscriber as T;
				if (typedSubscriber != null)
				{
					call(typedSubscriber);
				}
			}
		}
	}
}
