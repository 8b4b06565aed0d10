/*
 * On entry, hands the customer's food to the table at its current chair waypoint. It does nothing
 * unless the waypoint is a chair with both its chair and its table set.
 */
using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
	public class PlaceFoodOnTableStateMachineBehaviour : CustomerStateMachineBehaviour
	{
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			var chairWaypoint = Customer.CurrentWaypoint as ChairNPCWaypoint;
			if (chairWaypoint == null || chairWaypoint.Chair == null || chairWaypoint.Table == null)
			{
				return;
			}

			Customer.PlaceFoodOnTable(chairWaypoint.Table);
		}
	}
}
