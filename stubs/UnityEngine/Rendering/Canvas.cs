// Unity engine stand-in: Canvas.
namespace UnityEngine
{
	/// <summary>
	/// The root of a UI hierarchy; it holds the camera that renders it (null: drawn over the
	/// screen, one unit per pixel).
	/// </summary>
	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}
}
