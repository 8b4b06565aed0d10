using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// A tween run by a TweenController: it moves its object's local position in a straight line
	/// from StartLocalPosition (at progress 0) to TargetLocalPosition (at progress 1).
	/// </summary>
	public class TweenRectTranslationPoints : MonoBehaviour
	{
		[SerializeField]
		private Vector3 _startLocalPosition;

		[SerializeField]
		private Vector3 _targetLocalPosition;

		public Vector3 StartLocalPosition
		{
			get { return _startLocalPosition; }
			set { _startLocalPosition = value; }
		}

		public Vector3 TargetLocalPosition
		{
			get { return _targetLocalPosition; }
			set { _targetLocalPosition = value; }
		}

		internal void Evaluate(float progress)
		{
			transform.localPosition = _startLocalPosition + (_targetLocalPosition - _startLocalPosition) * progress;
		}
	}
}
