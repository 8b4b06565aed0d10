// Unity engine stand-in: LayoutElement.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Holds the preferred size a layout group would give its object (-1: not set).
	/// </summary>
	public class LayoutElement : UIBehaviour
	{
		public float preferredWidth { get; set; } = -1f;

		public float preferredHeight { get; set; } = -1f;
	}
}
