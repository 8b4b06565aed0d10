namespace Belsavel.CellBoard
{
	/// <summary>
	/// A component of a wall decoration's model that hears when the decoration is hung on a wall
	/// and taken off it (a door hides the wall behind it).
	/// </summary>
	public interface IWallDecoration
	{
		void OnParentDecoration(WallBlock wall);
		void OnDeparentDecoration(WallBlock oldWall);
	}
}
