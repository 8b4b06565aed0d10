namespace Belsavel.Core
{
	/// <summary>
	/// The way a pointer (such as the bouncing highlight arrow) points.
	/// </summary>
	public enum Direction
	{
		Down
	}
}
