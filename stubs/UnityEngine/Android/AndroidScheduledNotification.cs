// Unity engine stand-in: a local notification scheduled on the device through the S8DeviceNotifications plug-in.
namespace UnityEngine
{
	/// <summary>A local notification the stand-in device keeps until it is cancelled.</summary>
	public class AndroidScheduledNotification
	{
		public int Id { get; internal set; }

		/// <summary>The delay in seconds from scheduling to showing.</summary>
		public int Seconds { get; internal set; }

		public string Header { get; internal set; }

		public string Message { get; internal set; }
	}
}
