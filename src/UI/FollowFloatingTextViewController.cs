/*
 * Shows floating text at a world transform's position and keeps it following that transform.
 * ShowView gets a reused or new view from the main view manager. Its callback configures the view
 * as a text and image source, moves it to the bottom of the canvas, attaches a follower aimed at
 * the target, and shows it. DismissFloatingText hides the view, and OnViewDismiss then strips the
 * follower again.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.UI
{
	public class FollowFloatingTextViewController : IFloatingTextViewController, IViewEventSubscriber, IViewDismissSubscriber
	{
		//view component
		private FloatingTextView _view;

		private string _prefabName;
		private Transform _targetTransform;

        private string _msg;
        private string _image;

        //-- initialize -------------------------------------------------
        public FollowFloatingTextViewController(string prefabName, Transform targetTransform, string msg, string image = null)
		{
			_prefabName = prefabName;
			_targetTransform = targetTransform;
            _msg = msg;
            _image = image;
		}

		public static void Present(FollowFloatingTextViewController controller)
		{
			controller.ShowView ();
		}

		private void ShowView()
		{
            ViewManagerRegistry.MainViewManager.ReuseOrCreateAtWorldPoint<ReusableView>(_prefabName, _targetTransform.position, delegate(ReusableView reusableView)
			{
                // _view is assigned only here, so DismissFloatingText and OnViewDismiss depend on
                // this callback having already run.
                _view = reusableView.GetComponent<FloatingTextView>();
				_view.Configure (this);

				//move to bottom of worldspace canvas
                ViewManagerRegistry.MainViewManager.MoveToBottom(reusableView.gameObject);
                // GetOrAdd reuses a follower that is still on a pooled view instead of stacking a
                // second one.
                FollowTransformUIObject follower = reusableView.gameObject.GetOrAddComponent<FollowTransformUIObject>();
                follower.TargetTransform = _targetTransform;

				reusableView.Show();
			});

		}
		
		public void OnViewDismiss(GameObject view)
		{
            _view.gameObject.RemoveComponent<FollowTransformUIObject>();
		}

		public void DismissFloatingText()
		{
            _view.GetComponent<ReusableView>().Hide();
		}

        public string Text
        {
            get { return _msg; }
        }

        public string Image
        {
            get { return _image; }
        }
	}
}
