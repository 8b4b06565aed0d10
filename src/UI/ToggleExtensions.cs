using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.UI
{
	/// <summary>
	/// Extensions for the Unity Toggle class for cleaner organization.
	/// These allow for some toggles to know if they have been touched, which is useful for initial setup.
	/// For example, Music and SFX toggles are tied into the NSettings and are always set as a direct consequence of a user interaction.
	/// Settings Music Off also sets SFX off and causes another touch which is trapped by this extension.
	/// It should be noted that the SetIsOn extension shouldn't be triggering aynyway where it's used above, this is simply defensive programming.
	/// </summary>
	public static class ToggleExtensions
	{
		/// <summary>
		/// A single flag shared by all toggles; it starts true, so any change not made through
		/// SetIsOn counts as a touch.
		/// </summary>
		private static bool wasTouched = true;

		/// <summary>
		/// Sets the Toggle On or Off
		/// </summary>
		/// <param name="isOn">if set to <c>true</c> on.</param>
		public static void SetIsOn(this Toggle toggle, bool isOn)
		{
			// isOn fires onValueChanged at once; listeners that check WasTouched during that call
			// see false. This holds only on the main thread.
			wasTouched = false;
			toggle.isOn = isOn;
			wasTouched = true;
		}

		/// <summary>
		/// Checks if toggle was touched
		/// </summary>
		/// <returns><c>true</c>, if touched was touched, <c>false</c> otherwise.</returns>
		public static bool WasTouched(this Toggle toggle)
		{
			return wasTouched;
		}
	}
}
