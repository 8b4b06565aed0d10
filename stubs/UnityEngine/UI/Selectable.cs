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

		/// <summary>Whether it takes input: it is interactable, and so is every CanvasGroup on its object and its parents.</summary>
		public bool IsInteractable()
		{
			for (Transform parent = transform; parent != null; parent = parent.parent)
				foreach (var group in parent.GetComponents<CanvasGroup>())
					if (!group.interactable) return false;
			return interactable;
		}
	}
}
