/*
 * Shows and hides a view through a ViewShowHideHelper it subscribes to, like a popup, but once a
 * hide finishes the view is kept rather than destroyed.
 */
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
	public class ReusableView : MonoBehaviour, IViewEventSubscriber, IViewHideEndSubscriber
	{
		private ViewShowHideHelper _viewShowHideHelper;
		private ViewManager _parentViewManager;

		void Awake()
		{
			_viewShowHideHelper = gameObject.GetOrAddComponent<ViewShowHideHelper>();

			SubscribeToViewEvents(this);
		}

		void OnDestroy()
		{
			_viewShowHideHelper.ViewDismiss();

			UnsubscribeToViewEvents(this);
		}

		public void Show()
		{
			_viewShowHideHelper.DoShowView();
		}

		public void Hide()
		{
			_viewShowHideHelper.DoHideView();
		}

		public void OnViewHideEnd(GameObject view)
		{
			_viewShowHideHelper.ViewDismiss();

			// Passes the hidden view to the parent ViewManager's StoreForReuse under its own
			// GameObject name instead of unparenting and destroying it.
			ParentViewManager.StoreForReuse(view, view.name);
		}

		public void SubscribeToViewEvents(IViewEventSubscriber subscriber)
		{
			_viewShowHideHelper.Subscribe(subscriber);
		}

		public void UnsubscribeToViewEvents(IViewEventSubscriber subscriber)
		{
			_viewShowHideHelper.Unsubscribe(subscriber);
		}

		private ViewManager ParentViewManager
		{
			get 
			{ 
				if (_parentViewManager == null)
				{
					_parentViewManager = ViewManager.GetParentViewManager(transform);
				}

				return _parentViewManager;
			}
		}
	}
}
