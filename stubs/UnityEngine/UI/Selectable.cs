// Unity engine stand-in: Selectable.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// A UI control that the player can use while it is interactable; it holds the sprites of its
	/// pressed and disabled states.
	/// </summary>
	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;

		public SpriteState spriteState { get; set; }
	}
}
