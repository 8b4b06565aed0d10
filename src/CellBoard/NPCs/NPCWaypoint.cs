using System;

using UnityEngine;

using Belsavel.Core;

namespace Belsavel.CellBoard.NPCs
{
	/// <summary>
	/// A point NPCs walk to (a child of the door, counter or chair it serves). It tells its
	/// listeners when an NPC arrives. A chair waypoint is held by the NPC going to it
	/// (occupant) until that NPC goes elsewhere or away.
	/// </summary>
	public class NPCWaypoint : MonoBehaviour
	{
		public NPCWaypointType type;

		public event Action<NPCWaypoint, NPC> OnNPCArrivedToWaypoint = delegate { };

		internal NPC occupant;

		/// <summary>
		/// A new waypoint of the type on a child of parent (a chair's is a ChairNPCWaypoint).
		/// </summary>
		public static NPCWaypoint MakeWaypointOfType(NPCWaypointType type, string name, Transform parent)
		{
			GameObject waypointObject = parent.AddChild(name);
			NPCWaypoint waypoint = type == NPCWaypointType.Chair
				? waypointObject.AddComponent<ChairNPCWaypoint>()
				: waypointObject.AddComponent<NPCWaypoint>();
			waypoint.type = type;
			return waypoint;
		}

		void OnEnable()
		{
			NPCWaypointManager.Register(this);
		}

		void OnDisable()
		{
			NPCWaypointManager.Unregister(this);
		}

		internal void NPCArrived(NPC npc)
		{
			OnNPCArrivedToWaypoint(this, npc);
		}

		/// <summary>
		/// True when a board cell (other than the one the waypoint belongs to) stands on the
		/// waypoint's slot, so an NPC cannot stand there.
		/// </summary>
		public bool IsInsideCell()
		{
			Cell owner = GetComponentInParent<Cell>();
			Vector3 position = transform.position;
			foreach (Cell cell in CellRegistry.Instance.Cells)
			{
				if (cell == owner)
				{
					continue;
				}
				Vector3 cellPosition = cell.transform.position;
				if (Mathf.RoundToInt(cellPosition.x) == Mathf.RoundToInt(position.x) && Mathf.RoundToInt(cellPosition.z) == Mathf.RoundToInt(position.z))
				{
					return true;
				}
			}
			return false;
		}
	}
}
