using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// Floating text placed at a position already in UI space (the position of another UI
	/// object), on top of the main view manager's views. The view dismisses itself when its tween
	/// ends.
	/// </summary>
	public class UISpaceFloatingTextViewController : IFloatingTextViewController
	{
		protected FloatingTextView _view;

		protected string _prefabName;
		protected Vector3 _position;

		private string _msg;
		private string _image;

		public UISpaceFloatingTextViewController(string prefabName, Vector3 position, string msg, string image = null)
		{
			_prefabName = prefabName;
			_position = position;
			_msg = msg;
			_image = image;
		}

		public static void Present(UISpaceFloatingTextViewController controller)
		{
			controller.ShowView();
		}

		protected virtual void ShowView()
		{
			ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>(_prefabName, delegate(ReusableView reusableView)
			{
				reusableView.transform.position = _position;

				_view = reusableView.GetComponent<FloatingTextView>();
				_view.Configure(this);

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
