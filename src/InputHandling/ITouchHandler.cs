/*
 * Read-only touch state flags, touch count and a Vector2 touch position.
 */
using UnityEngine;

namespace Belsavel.InputHandling
{
	public interface ITouchHandler
	{
		bool IsTouchDown{ get; }
		bool IsTouchUp{ get; }
		bool IsTouching{ get; }
		int TouchCount{ get; }
		Vector2 TouchPosition{ get; }
	}
}
