/*
 * On click, asks the main ViewManager to create the Dialog named by dialogName, adds an
 * AndroidBackDefaultHideBehavior if missing, and shows it; a null or empty name does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;

namespace Belsavel.UI
{
	[RequireComponent(typeof(Button))]
	public class OpenDialogBehaviour : MonoBehaviour{

		public string dialogName;

		void Awake(){
			var button = gameObject.GetRequiredComponent<Button>();

			button.onClick.AddListener(OnButtonPressed);
		}

		public void OnButtonPressed(){
			if (string.IsNullOrEmpty (dialogName)) {
				return;
			}

			ViewManagerRegistry.MainViewManager.Create<UI.Dialog>(dialogName, (dialog) =>
				{
					dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
					dialog.Show();
				});
		}
	}
}
