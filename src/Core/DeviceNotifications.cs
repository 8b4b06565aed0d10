using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Platform-neutral notification API. Instance always builds the Android implementation,
	/// whatever the platform.
	/// </summary>
	public abstract class DeviceNotifications
	{
		/// <summary>
		/// Stores the DeviceNotifications singleton
		/// </summary>
		private static DeviceNotifications _instance;
		
		/// <summary>
		/// Attempt to get the remote notification token from the OS
		/// </summary>
		public abstract string NotificationToken
		{
			get;
		}
		
		/// <summary>
		/// Android needs no extra registration step. Unregister removes the stored token.
		/// </summary>
		public abstract void RegisterForRemoteNotification();
		
		public abstract void UnregisterForRemoteNotification();
		
		/// <summary>
		/// Schedule a local notification that will be sent after a given delay
		/// </summary>
		/// <param name="seconds">
		/// The delay before the notification is sent
		/// </param> 
		/// <param name="message">
		/// The message that will be displayed in the notification
		/// </param> 
		/// <param name="header">
		/// The header of the message that will be displayed in the notification
		/// </param> 
		public abstract void ScheduleNotification(int seconds, string message, string header);
		
		/// <summary>
		/// Clear all scheduled local notifications
		/// </summary>
		public abstract void CancelAllLocalNotifications();
		
		/// <summary>
		/// Clear all local notifications
		/// </summary>
		public abstract void ClearAllLocalNotifications();
		
		/// <summary>
		/// Clear all remote notifications
		/// </summary>
		public abstract void ClearAllRemoteNotifications();
		
		/// <summary>
		/// Instance of the DeviceNotifications singleton.
		/// Creates the Android implementation on first access
		/// </summary>
		/// <value>
		/// Creates an instance of the DeviceNotifications singleton
		/// </value>
		public static DeviceNotifications Instance
		{
			get {
				if (_instance == null)
				{
					// Created lazily on the first access, without locking. The constructor goes
					// through the Android Java bridge.
					_instance = new DeviceNotificationsAndroid();
				}

				return _instance;
			}
		}
	}
}
