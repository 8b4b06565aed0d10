// Unity engine stand-in: SpriteState.
namespace UnityEngine.UI
{
	/// <summary>
	/// The sprites a Selectable shows in its pressed and disabled states.
	/// </summary>
	public struct SpriteState
	{
		public Sprite pressedSprite { get; set; }

		public Sprite disabledSprite { get; set; }
	}
}
