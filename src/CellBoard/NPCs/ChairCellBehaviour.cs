using System.Collections.Generic;

using UnityEngine;

using Belsavel.Core;

namespace Belsavel.CellBoard.NPCs
{
	/// <summary>
	/// A chair on the board: it has one seat (a chair waypoint on its front) that customers walk
	/// to and sit at.
	/// </summary>
	[RequireComponent(typeof(Cell))]
	public class ChairCellBehaviour : MonoBehaviour
	{
		public List<NPCWaypoint> waypoints = new List<NPCWaypoint>();

		void Awake()
		{
			NPCWaypoint seat = NPCWaypoint.MakeWaypointOfType(NPCWaypointType.Chair, "ChairWaypoint", transform);
			seat.transform.localPosition = Vector3.forward * 0.5f;
			waypoints.Add(seat);
		}
	}
}
