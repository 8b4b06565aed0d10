/*
 * On entry the customer takes one portion from the next counter with food, and the animator
 * records whether it now holds it.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Game
{
	public class GrabFoodFromCounterStateMachineBehaviour : CustomerStateMachineBehaviour
	{
		public string hasFoodParameterName = "HasFood";

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			var counter = CookingProductManager.Instance.NextCounterWithFood();
			if (!Customer.GrabFoodFromCounter(counter))
			{
				// A null counter or a failed serve both end here.
				animator.SetBool(hasFoodParameterName, false);
			}
			else
			{
				animator.SetBool(hasFoodParameterName, true);
			}
		}
	}
}
