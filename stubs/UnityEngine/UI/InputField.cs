// Unity engine stand-in: InputField.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// An editable text field. Setting text to a new value (the Player's type command) invokes
	/// onValueChanged at once with the new text.
	/// </summary>
	public class InputField : Selectable
	{
		/// <summary>The event of a change of the text, with the new text.</summary>
		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		private OnChangeEvent _onValueChanged = new OnChangeEvent();
		private string _text = string.Empty;

		public OnChangeEvent onValueChanged
		{
			get { return _onValueChanged; }
			set { _onValueChanged = value; }
		}

		public string text
		{
			get { return _text; }
			set
			{
				value = value ?? string.Empty;
				if (_text == value) return;
				_text = value;
				_onValueChanged.Invoke(value);
			}
		}
	}
}
