namespace Belsavel.Core
{
	/// <summary>
	/// A point of whole numbers. On the board, y is the z coordinate.
	/// </summary>
	[System.Serializable]
	public struct IntVector2
	{
		public int x;
		public int y;
	}
}
