/*
 * Deactivates its GameObject at the end of the frame it starts in, then removes itself;
 * ViewManager.AttachView calls Remove to cancel a pending deactivation.
 */
using UnityEngine;
using System.Collections;

namespace Belsavel.UI
{
	public class DelayedDeactivate : MonoBehaviour
	{	
		public void Remove()
		{
			StopAllCoroutines();
			Object.Destroy(this);
		}

		void Start()
		{
			StartCoroutine(DeactivateCoroutine());
		}

		IEnumerator DeactivateCoroutine()
		{
			yield return new WaitForEndOfFrame();

			gameObject.SetActive(false);

			Destroy(this);
		}
	}
}
