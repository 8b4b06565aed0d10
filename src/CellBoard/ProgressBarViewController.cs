/*
 * Drives a countdown progress bar for one game object along one of two paths. Present reuses or
 * creates a pooled ProgressBarView, makes it follow the object's transform and subscribes for its
 * dismissal; PresentWithViewInObject instead uses the first ProgressBarView already under the
 * object. In both paths the view's countdown updates TimeLeft and, when it ends, calls Complete,
 * which runs the callback and hides the bar. Dismiss and OnViewDismiss act only on the pooled
 * path.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.CellBoard
{
	public class ProgressBarViewController : IViewEventSubscriber, IViewDismissSubscriber
	{
		public delegate void OnProgressComplete();
		
		private ProgressBarView				_progressBarView;
		private ReusableView				_reusableView;
		private GameObject					_objectInProgress;
		/// <summary>
		/// The constructor overwrites this default with its argument, so a null argument leaves the
		/// field null; Complete checks for that.
		/// </summary>
		private OnProgressComplete			_onProgressCompleteCallback = () => {};
		
		public ProgressBarViewController(GameObject objectInProgress, long timeLeft, long totalTime, OnProgressComplete onProgressCompleteCallback = null )
		{
			_objectInProgress = objectInProgress;
			TimeLeft = timeLeft;
			TotalTime = totalTime;
			_onProgressCompleteCallback = onProgressCompleteCallback;
		}

		public long TotalTime { get; set; }
		public long TimeLeft { get; set; }
		
		private long ProgressTime { get { return TotalTime - TimeLeft; } }

		public static void Present(ProgressBarViewController controller)
		{
			controller.ShowView();
		}

		private void ShowView()
		{
			ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("ProgressBarView", delegate(ReusableView reusableView)
			{
				_reusableView = reusableView;
				
				_progressBarView = reusableView.GetComponent<ProgressBarView>();
				_progressBarView.Configure(this);
				SetToFollow(_objectInProgress.transform);

				_reusableView.SubscribeToViewEvents(this);
				_reusableView.Show();
			});
		}

		public static void PresentWithViewInObject(ProgressBarViewController controller)
		{
			controller.ShowViewInParent();
		}

		private void ShowViewInParent()
		{
			// Passing true includes inactive children, so a bar hidden by an earlier
			// SetActive(false) is found again.
			var progBars = _objectInProgress.GetComponentsInChildren<ProgressBarView>(true);
			if (progBars.Length > 0)
			{
				_progressBarView = progBars[0];
				_progressBarView.Configure(this);
				_progressBarView.SetActive(true);
			}
		}

		public void SetActive(bool active)
		{
			if (_progressBarView != null)
			{
				_progressBarView.SetActive(active);
			}
		}

		public void Dismiss()
		{
			// This stays null on the in-object path, where only SetActive hides the bar.
			if (_reusableView != null)
			{
				_reusableView.Hide();
			}
		}
		
		
		// IViewDismissSubscriber Callback
		public void OnViewDismiss(GameObject view)
		{
			_reusableView.UnsubscribeToViewEvents(this);
			_reusableView = null;

			if (_progressBarView != null)
			{
				// Removes the component added in SetToFollow, so the pooled view stops tracking
				// this object.
				_progressBarView.gameObject.RemoveComponent<FollowTransformUIObject>();
			}
		}

		public void SetToFollow(Transform targetTransform)
		{
			FollowTransformUIObject followTransformObj = _progressBarView.gameObject.AddComponent<FollowTransformUIObject>();
			followTransformObj.TargetTransform = targetTransform;
		}
		
		public float GetProgress()
		{
			// Gives the fraction of time elapsed: with TotalTime 60 and TimeLeft 15, ProgressTime
			// is 45 and the result is 0.75.
			return (float)ProgressTime / (float)TotalTime;
		}

		public void Complete()
		{
			if (_onProgressCompleteCallback != null)
			{
				_onProgressCompleteCallback();
			}

			SetActive(false);
		}
	}
}
