/*
 * Finds the object tagged HUD and deactivates it when the action starts, then reactivates that
 * same object when it ends. If no such object exists, both steps do nothing.
 */
namespace Belsavel.Game.Tutorials.Actions
{
	using UnityEngine;
	using Belsavel.Core;
	using Belsavel.Tutorials;

	public class TutorialActionHideHUD : TutorialAction
	{
		private GameObject _hudView;

		public TutorialActionHideHUD()
		{
		}

		public override void OnActionStarted()
		{
			this._hudView = GameObject.FindWithTag("HUD");
			if (this._hudView == null) return;

			this._hudView.SetActive(false);
		}

		public override void OnActionEnded()
		{	
			if (this._hudView != null)
			{
				this._hudView.SetActive(true);
			}
		}
	}
}
