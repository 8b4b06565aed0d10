// Unity engine stand-in: ToggleGroup.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Keeps at most one of its toggles (those whose group it is) on.
	/// </summary>
	public class ToggleGroup : UIBehaviour
	{
		internal void TurnOthersOff(Toggle on)
		{
			foreach (Toggle toggle in FindObjectsOfType<Toggle>())
			{
				if (toggle != on && toggle.group == this) toggle.isOn = false;
			}
		}
	}
}
