using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using UnityEngine;

namespace Belsavel.Game
{
	public class MoveAroundChairStateMachineBehaviour : MoveByOffsetStateMachineBehaviour
	{
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			var customer = animator.gameObject.GetComponent<Customer>();
			if (customer == null)
			{
				return;
			}

			var chairWaypoint = customer.CurrentWaypoint as ChairNPCWaypoint;
			if (chairWaypoint == null || chairWaypoint.Chair == null || chairWaypoint.Table == null)
			{
				return;
			}

			// Turns the offset from the chair's local axes into world space before the base class
			// applies it.
			offset = chairWaypoint.Chair.transform.TransformDirection(offset);

			base.OnStateEnter(animator, stateInfo, layerIndex);
		}
	}
}
