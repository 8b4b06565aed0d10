/*
 * Drives the eating sub-state machine: entry clears the done flag, flags loot customers and starts
 * the meal clock, each update polls the customer's eating timer, and leaving the sub-state machine
 * ends the meal.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Game
{
	public class CustomerEatingStateMachineBehaviour : CustomerStateMachineBehaviour
	{
		public string doneEatingParameterName;
		public string lootCustomerParameterName;

		public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash) {
			animator.SetBool(doneEatingParameterName, false);

			if (Customer.gameObject.HasComponent<LootCustomer>()) {
				animator.SetBool(lootCustomerParameterName, true);
			}

			Customer.StartEating();
		}

		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			if (Customer.IsDoneEating()) {
				animator.SetBool(doneEatingParameterName, true);
			}
		}

		/// <summary>
		/// DoneEatingFood returns early once the food id is cleared, so the tip is paid only once.
		/// </summary>
		public override void OnStateMachineExit(Animator animator, int stateMachinePathHash) {
			Customer.DoneEatingFood();
		}
	}
}
