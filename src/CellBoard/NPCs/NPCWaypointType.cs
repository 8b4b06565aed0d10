namespace Belsavel.CellBoard.NPCs
{
	/// <summary>
	/// What a waypoint is for: where NPCs come in through a door, where they leave by it, where
	/// they pick up food at a counter, and where they sit.
	/// </summary>
	public enum NPCWaypointType
	{
		DoorEntry,
		DoorExit,
		Counter,
		Chair
	}
}
