// Unity engine stand-in: ScrollRect.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// A scrolling view of its content. It holds the scroll position, normalized from 0 to 1 on
	/// each axis (0 is left and bottom; it starts at the top left); setting it to a new value invokes
	/// onValueChanged at once with the position. It does not move the content.
	/// </summary>
	public class ScrollRect : UIBehaviour
	{
		/// <summary>The event of a change of the scroll position, with the normalized position.</summary>
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		private ScrollRectEvent _onValueChanged = new ScrollRectEvent();
		private Vector2 _normalizedPosition = new Vector2(0f, 1f);

		public RectTransform content { get; set; }

		public ScrollRectEvent onValueChanged
		{
			get { return _onValueChanged; }
			set { _onValueChanged = value; }
		}

		public float horizontalNormalizedPosition
		{
			get { return _normalizedPosition.x; }
			set { SetNormalizedPosition(new Vector2(value, _normalizedPosition.y)); }
		}

		public float verticalNormalizedPosition
		{
			get { return _normalizedPosition.y; }
			set { SetNormalizedPosition(new Vector2(_normalizedPosition.x, value)); }
		}

		void SetNormalizedPosition(Vector2 position)
		{
			if (position.x == _normalizedPosition.x && position.y == _normalizedPosition.y) return;
			_normalizedPosition = position;
			_onValueChanged.Invoke(position);
		}
	}
}
