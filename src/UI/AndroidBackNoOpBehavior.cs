using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// While its view is active, the back key does nothing: the view takes the key so that neither
	/// it nor anything under it reacts (a blocking spinner, for instance).
	/// </summary>
	public class AndroidBackNoOpBehavior : MonoBehaviour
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
		}
	}
}
