using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// Keeps a UI object over a world transform: each frame the target's position plus Offset is
	/// projected to the screen through Camera.main and placed back onto the plane of the canvas
	/// the object is on. Nothing moves while there is no target.
	/// </summary>
	public class FollowTransformUIObject : MonoBehaviour, IFollowUIObject
	{
		private Transform _targetTransform;
		private Vector3 _offset;

		public Transform TargetTransform
		{
			get { return _targetTransform; }
			set
			{
				_targetTransform = value;
				Follow();
			}
		}

		public Vector3 Offset
		{
			get { return _offset; }
			set
			{
				_offset = value;
				Follow();
			}
		}

		void LateUpdate()
		{
			Follow();
		}

		private void Follow()
		{
			if (_targetTransform == null)
			{
				return;
			}

			var canvas = GetComponentInParent<Canvas>();
			var canvasRect = canvas != null ? canvas.transform as RectTransform : null;
			if (canvasRect == null)
			{
				return;
			}

			Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, _targetTransform.position + _offset);
			Vector3 location;
			// Where the point cannot be placed on the canvas plane, the object stays put.
			if (RectTransformUtility.ScreenPointToWorldPointInRectangle(canvasRect, screenPoint, canvas.worldCamera, out location))
			{
				transform.position = location;
			}
		}
	}
}
