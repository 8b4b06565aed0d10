namespace Belsavel.Core
{
	/// <summary>
	/// Work that finishes over several frames, such as a download or an asset load; a finished
	/// request that failed carries its message in Error.
	/// </summary>
	public interface IAsyncRequest
	{
		string Error { get; }
		bool IsFinished { get; }
	}
}
