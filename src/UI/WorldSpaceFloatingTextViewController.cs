using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// Floating text shown where a world point appears on the screen, under the other views of the
	/// main view manager. Unlike FollowFloatingTextViewController it stays where it was placed. The
	/// view dismisses itself when its tween ends.
	/// </summary>
	public class WorldSpaceFloatingTextViewController : IFloatingTextViewController
	{
		private FloatingTextView _view;

		private string _prefabName;
		private Vector3 _worldPoint;

		private string _msg;
		private string _image;

		public WorldSpaceFloatingTextViewController(string prefabName, Vector3 worldPoint, string msg, string image)
		{
			_prefabName = prefabName;
			_worldPoint = worldPoint;
			_msg = msg;
			_image = image;
		}

		public static void Present(WorldSpaceFloatingTextViewController controller)
		{
			controller.ShowView();
		}

		private void ShowView()
		{
			ViewManagerRegistry.MainViewManager.ReuseOrCreateAtWorldPoint<ReusableView>(_prefabName, _worldPoint, delegate(ReusableView reusableView)
			{
				_view = reusableView.GetComponent<FloatingTextView>();
				_view.Configure(this);

				ViewManagerRegistry.MainViewManager.MoveToBottom(reusableView.gameObject);

				reusableView.Show();
			});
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
