using Belsavel.Core.ChangeEvents;

namespace Belsavel.Core
{
	/// <summary>
	/// Sending a change event to the server.
	/// </summary>
	public static class ChangeEventExtensions
	{
		/// <summary>
		/// Adds the event to the ChangeEventController's queue, which numbers it and sends it
		/// with the next flush.
		/// </summary>
		public static void QueueEvent(this IChangeEvent changeEvent)
		{
			Singleton<ChangeEventController>.Instance.AddChangeEvent(changeEvent);
		}
	}
}
