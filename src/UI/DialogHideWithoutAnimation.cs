/*
 * Removes the AnimatorShowHideDelegate from its GameObject at start and, after destructionDelay
 * seconds, hides the Dialog on the same object.
 */
using UnityEngine;
using System.Collections;

namespace Belsavel.UI
{
	public class DialogHideWithoutAnimation : MonoBehaviour {

		public float destructionDelay;

		void Start() {
			AnimatorShowHideDelegate animatorDelegate = gameObject.GetComponent< AnimatorShowHideDelegate> ();
			Destroy (animatorDelegate);

			StartCoroutine(HideDialogCoroutine());
		}

		IEnumerator HideDialogCoroutine()
		{
			yield return new WaitForSeconds(destructionDelay);

			gameObject.GetComponent<Dialog>().Hide ();
		}
	}
}
