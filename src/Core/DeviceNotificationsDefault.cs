using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Default methods when no device is specified
	/// </summary>
	public class DeviceNotificationsDefault : DeviceNotifications
	{
		/// <summary>
		/// No-op implementation. DeviceNotifications.Instance never returns this class, so it has
		/// to be constructed directly.
		/// </summary>
		public override string NotificationToken
		{
			// An empty string rather than null, so callers can concatenate the token without a
			// check.
			get { return string.Empty; }
		}
		
		public override void RegisterForRemoteNotification()
		{
		}
		
		public override void UnregisterForRemoteNotification()
		{
		}
		
		/// <summary>
		/// Schedule a local notification. Will be displayed by the OS after the
		/// given delay has passed
		/// </summary>
		public override void ScheduleNotification(int seconds, string message, string header)
		{
		}
		
		/// <summary>
		/// Cancel all local notifications
		/// </summary>	
		public override void CancelAllLocalNotifications()
		{
		}
		
		/// <summary>
		/// Clear all local notifications
		/// </summary>	
		public override void ClearAllLocalNotifications()
		{
		}
		
		/// <summary>
		/// Clear all remote notifications
		/// </summary>	
		public override void ClearAllRemoteNotifications()
		{
		}
	}
}
