namespace Belsavel.Core
{
	/// <summary>
	/// Where a bubble is attached to its owner. The code names no value yet.
	/// </summary>
	public enum Anchor
	{
	}
}
