/*
 * Forwards a finished tap on this object to TapToFinishBuilding on the ResourceShopBehaviour that
 * Awake requires.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.InputHandling;

namespace Belsavel.Game
{
	public class FinishRepairingOnSelected : MonoBehaviour
	{
		private ResourceShopBehaviour _behaviour;
		
		void Awake()
		{
			_behaviour = gameObject.GetRequiredComponent<ResourceShopBehaviour>();
		}
		
		void OnObjectTapEnded (TappableObject tappableObject)
		{
			_behaviour.TapToFinishBuilding();
		}
	}
}
