using UnityEngine;
using Belsavel.UI;

namespace Belsavel.Tutorials
{
	/// <summary>
	/// Shows the guide ("TutorialGuideDialog") over the game while a tutorial step runs, without
	/// blocking the dialogs the step opens, and removes it when the step ends.
	/// </summary>
	public class TutorialGuideDialogViewController
	{
		private const string kPrefabName = "TutorialGuideDialog";

		private ITutorialGuideDialogDataSource _dataSource;
		private TutorialGuideDialogView _view;
		private bool _isHidden;

		public TutorialGuideDialogViewController(ITutorialGuideDialogDataSource dataSource)
		{
			_dataSource = dataSource;
		}

		public void Show()
		{
			ViewManagerRegistry.MainViewManager.Create<TutorialGuideDialogView>(kPrefabName, view =>
			{
				// The step may have ended while the prefab loaded.
				if (_isHidden)
				{
					RemoveView(view);
					return;
				}
				_view = view;
				ViewManagerRegistry.MainViewManager.AttachView(view.gameObject);
				view.Configure(_dataSource);
			});
		}

		public void Hide()
		{
			_isHidden = true;
			if (_view != null)
			{
				RemoveView(_view);
				_view = null;
			}
		}

		private static void RemoveView(TutorialGuideDialogView view)
		{
			ViewManagerRegistry.MainViewManager.UnmanageView(view.gameObject);
			Object.Destroy(view.gameObject);
		}
	}
}
