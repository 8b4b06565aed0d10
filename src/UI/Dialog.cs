/*
 * Shows and hides a dialog through a ViewShowHideHelper and keeps one shared underlay, held by an
 * UnderlayHolder on the parent ViewManager, placed just below the topmost attached Dialog. Showing
 * waits one frame before placing the underlay. When a hide finishes, the dialog is unparented and
 * destroyed, and the underlay is placed again or hidden if no dialog remains.
 */
using System;
using Belsavel.Core;
using UnityEngine;
using System.Collections;

namespace Belsavel.UI
{
	public class Dialog : MonoBehaviour, IViewEventSubscriber, IViewHideEndSubscriber
	{
		private ViewShowHideHelper _viewShowHideHelper;
		private ViewManager _parentViewManager;
		private GameObject _dialogUnderlay;

		private class UnderlayHolder : UniqueChildViewHolder {}

		private static string _dialogUnderlayName = "Dialog Underlay";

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
			StartCoroutine (ShowInternal ());
		}

		public void Hide()
		{
			_viewShowHideHelper.DoHideView();
		}

		IEnumerator ShowInternal()
		{
			// Wait for all the awake/start instantiation to be done
			// before updating the Underlay
			yield return null;

			UpdateDialogUnderlay();
		}

		public void OnViewHideEnd(GameObject view)
		{
			_viewShowHideHelper.ViewDismiss();

			// Unparenting first matters because Destroy is deferred to the end of the frame;
			// otherwise the underlay update below would still count this dialog as attached.
			ParentViewManager.UnmanageView(view);
			Destroy(view);

			UpdateDialogUnderlay();
		}

		public void SubscribeToViewEvents(IViewEventSubscriber subscriber)
		{
			_viewShowHideHelper.Subscribe(subscriber);
		}

		public void UnsubscribeToViewEvents(IViewEventSubscriber subscriber)
		{
			_viewShowHideHelper.Unsubscribe(subscriber);
		}

		void UpdateDialogUnderlay()
		{
			if (DialogUnderlay != null)
			{
				var dialogViews = ParentViewManager.GetViewComponents<Dialog>();

				// GetViewComponents lists attached views bottom to top, so the last entry is the
				// topmost dialog; with dialogs A and B attached, the index is 1 and the underlay
				// goes below B.
				int lastDialogIndex = dialogViews.Length - 1;

				if (lastDialogIndex >= 0)
				{
					ParentViewManager.MoveBelowView(DialogUnderlay, dialogViews[lastDialogIndex].gameObject);

					// An underlay with its own ViewShowHideHelper is animated in; one without is
					// simply activated.
					if (DialogUnderlay.HasComponent<ViewShowHideHelper>())
					{
						DialogUnderlay.GetComponent<ViewShowHideHelper>().DoShowView();
					}
					else
					{
						ParentViewManager.AttachView(DialogUnderlay);
					}
				}
				else
				{
					if (DialogUnderlay.HasComponent<ViewShowHideHelper>())
					{
						DialogUnderlay.GetComponent<ViewShowHideHelper>().DoHideView();
					}
					else
					{
						ParentViewManager.DetachView(DialogUnderlay);
					}
				}
			}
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
			
		private GameObject DialogUnderlay
		{
			get
			{
				if (_dialogUnderlay == null)
				{
					// With nothing cached, the underlay is created through the manager and its
					// callback re-runs UpdateDialogUnderlay, so this getter can return null until
					// that callback has run.
					var underlayHolder = ParentViewManager.gameObject.GetOrAddComponent<UnderlayHolder>();

					if (underlayHolder.UniqueView != null)
					{
						_dialogUnderlay = underlayHolder.UniqueView;
					}
					else
					{
						ParentViewManager.Create(_dialogUnderlayName, (underlay) => 
							{
								underlayHolder.UpdateUniqueView(underlay);
								_dialogUnderlay = underlayHolder.UniqueView;

								UpdateDialogUnderlay();
							});
					}
				}

				return _dialogUnderlay;
			}
		}
	}
}
