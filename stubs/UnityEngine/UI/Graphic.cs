// Unity engine stand-in: Graphic.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// A UI component that draws; it holds its colour (white at first).
	/// </summary>
	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
	}
}
