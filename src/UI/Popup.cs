/*
 * Shows and hides a popup through a ViewShowHideHelper added on Awake, to which the popup
 * subscribes itself for view events. When the hide finishes, the view is dismissed, unparented
 * from its ViewManager and destroyed.
 */
using System;
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.UI
{
	public class Popup : MonoBehaviour, IViewEventSubscriber, IViewHideEndSubscriber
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

			ParentViewManager.UnmanageView(view);
			Destroy(view);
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
				// The parent ViewManager is looked up once on first use and cached;
				// GetParentViewManager logs a warning and returns null when none exists.
				if (_parentViewManager == null)
				{
					_parentViewManager = ViewManager.GetParentViewManager(transform);
				}

				return _parentViewManager;
			}
		}
	}
}
