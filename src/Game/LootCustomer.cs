/*
 * Sits on spawned loot customers. Collecting the loot records when this customer type last left,
 * queues a change event carrying the drop position and broadcasts a tap event.
 */
using UnityEngine;

using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Events;
using Belsavel.Game.ChangeEvents;

namespace Belsavel.Game
{
	public class LootCustomer : MonoBehaviour
	{
		private const string kFloatingTextPrefab = "FloatingText";
		
		public int customerItemId;

		public void CollectLoot(Vector3 position)
		{
			// The leave record and the change event use the same timestamp, so they match.
			var currentTime = TimeUtils.Now;
			
			UserLootCustomerList.Instance.UpdateLastLeaveTime(customerItemId, currentTime);
			
			var changeEventMessage = new LootCustomerCTATappedChangeEventMessage(customerItemId);
			changeEventMessage.ChangeEventMessage.time = currentTime;
			changeEventMessage.dropPosition = position;
			
			ChangeEventController.Instance.AddChangeEvent(changeEventMessage);
			EventManager.BroadcastEvent(new TapLootCustomerCTATimesEvent(customerItemId));
		}
	}
}
