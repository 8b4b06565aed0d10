using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// Floating text shown where a world point appears on the screen, under the other views of the
	/// main view manager. Unlike FollowFloatingTextViewController it stays where it was placed. The
	/// view dismisses itself when its tween ends.
	/// </summary>
	public class WorldSpaceFloatingTextViewController : UISpaceFloatingTextViewController
	{
		public WorldSpaceFloatingTextViewController(string prefabName, Vector3 worldPoint, string msg, string image) : base(prefabName, worldPoint, msg, image)
		{
		}

		public static void Present(WorldSpaceFloatingTextViewController controller)
		{
			controller.ShowView();
		}

		protected override void ShowView()
		{
			ViewManagerRegistry.MainViewManager.ReuseOrCreateAtWorldPoint<ReusableView>(_prefabName, _position, delegate(ReusableView reusableView)
			{
				_view = reusableView.GetComponent<FloatingTextView>();
				_view.Configure(this);

				ViewManagerRegistry.MainViewManager.MoveToBottom(reusableView.gameObject);

				reusableView.Show();
			});
		}
	}
}
