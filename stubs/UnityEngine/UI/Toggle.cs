// Unity engine stand-in: Toggle.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// An on/off switch. Setting isOn to a new value invokes onValueChanged at once; turning on a
	/// toggle of a group turns the group's other toggles off.
	/// </summary>
	public class Toggle : Selectable
	{
		/// <summary>The event of a change of isOn, with the new value.</summary>
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		private ToggleEvent _onValueChanged = new ToggleEvent();
		private bool _isOn = true;

		public ToggleEvent onValueChanged
		{
			get { return _onValueChanged; }
			set { _onValueChanged = value; }
		}

		public ToggleGroup group { get; set; }

		public bool isOn
		{
			get { return _isOn; }
			set
			{
				if (_isOn == value) return;
				_isOn = value;
				if (value && group != null) group.TurnOthersOff(this);
				_onValueChanged.Invoke(value);
			}
		}
	}
}
