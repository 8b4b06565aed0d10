/*
 * Entering this state ends the customer's meal, clearing its food and paying out any tip.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Game
{
	public class CustomerDoneEatingStateMachineBehaviour : CustomerStateMachineBehaviour {
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			Customer.DoneEatingFood();
		}
	}
}
