using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using UnityEngine;

namespace Belsavel.Game
{
	public class MoveAroundChairStateMachineBehaviour : MoveByOffsetStateMachineBehaviour
	{
		private bool _hasLocalOffset;
		private Vector3 _localOffset;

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
			// applies it; the local offset is kept from the first entry, as the field is overwritten.
			if (!_hasLocalOffset)
			{
				_localOffset = offset;
				_hasLocalOffset = true;
			}
			offset = chairWaypoint.Chair.transform.TransformDirection(_localOffset);

			base.OnStateEnter(animator, stateInfo, layerIndex);
		}
	}
}
