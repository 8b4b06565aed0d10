// Unity engine stand-in: Button.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// A push button. Whoever presses it (the Player's click command) invokes onClick, which calls
	/// the prefab's persistent listeners, then the ones added by code.
	/// </summary>
	public class Button : Selectable
	{
		/// <summary>The event of a click.</summary>
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		private ButtonClickedEvent _onClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return _onClick; }
			set { _onClick = value; }
		}
	}
}
