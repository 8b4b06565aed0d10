/*
 * Manages a root view that replaces the lowest root of its ViewManager: ReplaceRoot places this
 * view just above the lowest attached RootView and hides that one, or moves to the bottom when
 * none is attached, then shows itself. After a hide finishes, the view is unparented and destroyed
 * unless destroyAfterHiding is off.
 */
using System;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
	public class RootView : MonoBehaviour, IViewEventSubscriber, IViewHideEndSubscriber
	{
		private ViewShowHideHelper _viewShowHideHelper;
		private ViewManager _parentViewManager;

		public bool destroyAfterHiding = true;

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

		public void ReplaceRoot()
		{
			var rootViews = ParentViewManager.GetViewComponents<RootView>();

			bool isBottomView = rootViews.Length > 0;
			if (isBottomView)
			{
				// GetViewComponents lists bottom to top, so index 0 is the lowest attached
				// RootView; this view is placed directly above it before that one starts hiding.
				var topView = rootViews[0];

				ParentViewManager.MoveAboveView(this.gameObject, topView.gameObject);

				topView.Hide();
            }
			else
			{
				ParentViewManager.MoveToBottom(this.gameObject);
			}

			Show();
		}

		private void Show()
		{
			_viewShowHideHelper.DoShowView();
		}

		private void Hide()
		{
			_viewShowHideHelper.DoHideView();
		}

		public void MoveAboveRoot(GameObject viewToMove)
		{
			ParentViewManager.MoveAboveView(viewToMove, this.gameObject);
		}

		public void OnViewHideEnd(GameObject view)
		{
			// With destroyAfterHiding off, the hidden view stays parented and the helper is not
			// dismissed.
			if (destroyAfterHiding)
			{
				_viewShowHideHelper.ViewDismiss();

				ParentViewManager.UnmanageView(view);
				Destroy(view);
			}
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
