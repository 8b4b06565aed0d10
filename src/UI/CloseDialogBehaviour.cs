/*
 * Hides the nearest Dialog on this object or its ancestors when the button is clicked; without
 * such a Dialog the click does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;

namespace Belsavel.UI
{
	[RequireComponent(typeof(Button))]
	public class CloseDialogBehaviour : MonoBehaviour
	{
		private Dialog _dialog;

		void Awake()
		{
			_dialog = GetComponentInParent<Dialog>();

			var button = gameObject.GetRequiredComponent<Button>();

			button.onClick.AddListener(OnButtonPressed);
		}

	    public void OnButtonPressed()
		{
			if (_dialog != null)
			{
				_dialog.Hide();
			}
		}
	}
}
