namespace Belsavel.Core
{
	/// <summary>
	/// Something a requirement matcher can test, such as a game event.
	/// </summary>
	public interface IMatchable
	{
	}
}
