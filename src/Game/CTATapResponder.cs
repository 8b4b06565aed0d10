/*
 * Forwards the end of a tap on this object to OnTapDelegate and always reports itself as active.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.InputHandling;

namespace Belsavel.Game
{
	public class CTATapResponder : MonoBehaviour
	{

		public ICTATap OnTapDelegate;
		
		public void OnObjectTapEnded() {
			OnTapDelegate.OnCTATap();
		}
		
		public bool IsActive() {
			return true;
		}
	}
}
