using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// While its view is active, the back key hides the view (through the view's
	/// ViewShowHideHelper), as long as no view enabled later has taken the key.
	/// </summary>
	public class AndroidBackDefaultHideBehavior : MonoBehaviour
	{
		void OnEnable()
		{
			AndroidBackButtonManager.Instance.AndroidBackButtonPressedStack += OnAndroidBackButtonPressed;
		}

		void OnDisable()
		{
			// The manager may already be gone while the app shuts down.
			if (AndroidBackButtonManager.Instance != null)
			{
				AndroidBackButtonManager.Instance.AndroidBackButtonPressedStack -= OnAndroidBackButtonPressed;
			}
		}

		private void OnAndroidBackButtonPressed()
		{
			var viewShowHideHelper = GetComponent<ViewShowHideHelper>();
			if (viewShowHideHelper != null)
			{
				viewShowHideHelper.DoHideView();
			}
		}
	}
}
