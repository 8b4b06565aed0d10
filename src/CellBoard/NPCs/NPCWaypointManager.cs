using System.Collections.Generic;

namespace Belsavel.CellBoard.NPCs
{
	/// <summary>
	/// The waypoints on the board, by type. Waypoints join it while enabled. A chair waypoint that
	/// an NPC is going to or sitting at is not open, so it is left out.
	/// </summary>
	public static class NPCWaypointManager
	{
		static readonly List<NPCWaypoint> _waypoints = new List<NPCWaypoint>();

		internal static void Register(NPCWaypoint waypoint)
		{
			if (!_waypoints.Contains(waypoint))
			{
				_waypoints.Add(waypoint);
			}
		}

		internal static void Unregister(NPCWaypoint waypoint)
		{
			_waypoints.Remove(waypoint);
		}

		/// <summary>
		/// The open waypoints of the type, in the order they joined.
		/// </summary>
		public static NPCWaypoint[] GetWaypointsOfType(NPCWaypointType type)
		{
			_waypoints.RemoveAll(waypoint => waypoint == null);
			return _waypoints.FindAll(waypoint => waypoint.type == type && waypoint.occupant == null).ToArray();
		}

		/// <summary>
		/// An open waypoint of the type, or null.
		/// </summary>
		public static NPCWaypoint GetAnyWaypointOfType(NPCWaypointType type)
		{
			NPCWaypoint[] waypoints = GetWaypointsOfType(type);
			return waypoints.Length > 0 ? waypoints[0] : null;
		}
	}
}
