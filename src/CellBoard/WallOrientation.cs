namespace Belsavel.CellBoard
{
	/// <summary>
	/// The board edge a wall or wall decoration stands on, named by the axis the wall runs along:
	/// AlongX stands on the z = 0 edge facing +z, AlongZ on the x = 0 edge, turned 90 degrees about Y.
	/// </summary>
	public enum WallOrientation
	{
		AlongX = 0,
		AlongZ = 1
	}
}
