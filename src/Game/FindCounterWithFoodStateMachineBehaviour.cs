/*
 * Polls every frame for a counter with food that this customer can take, and raises the found flag
 * once one appears. The flag is reset on entry.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Game
{
	public class FindCounterWithFoodStateMachineBehaviour : CustomerStateMachineBehaviour
	{
		public string counterWithFoodParameterName = "FoundCounterWithFood";

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			animator.SetBool(counterWithFoodParameterName, false);
		}

		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			var counter = CookingProductManager.Instance.NextCounterWithFood();
			// A null counter or a customer already holding food leaves the flag unchanged.
			if (!Customer.CanGrabFoodFromCounter(counter))
			{
				return;
			}

			animator.SetBool(counterWithFoodParameterName, true);
		}
	}
}
