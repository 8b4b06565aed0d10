/*
 * On entry, moves the customer to its chair plus an offset.
 */
using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
	public class SnapToChairStateMachineBehaviour : CustomerStateMachineBehaviour
	{
		public Vector3 animationOffset;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			var chairWaypoint = Customer.CurrentWaypoint as ChairNPCWaypoint;
			if (chairWaypoint == null || chairWaypoint.Chair == null || chairWaypoint.Table == null)
			{
				return;
			}

			// The offset is in the chair's local axes. With offset (0,0,1) and a chair turned 90
			// degrees about y, the customer lands one unit along world x.
			var worldOffset = chairWaypoint.Chair.transform.TransformDirection(animationOffset);
			Customer.transform.position = chairWaypoint.Chair.transform.position + worldOffset;
		}
	}
}
