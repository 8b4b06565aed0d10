// Unity engine stand-in: CanvasGroup.
namespace UnityEngine
{
	/// <summary>
	/// Holds the alpha and whether the UI under its object takes input.
	/// </summary>
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;

		public bool interactable { get; set; } = true;

		public bool blocksRaycasts { get; set; } = true;
	}
}
