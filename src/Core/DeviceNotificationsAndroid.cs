using UnityEngine;
using Belsavel.Core.AppConstants;

namespace Belsavel.Core
{
	/// <summary>
	/// OS-specific DeviceNotification class for Android. Uses the Android API to gather
	/// its info.
	/// </summary>
	public class DeviceNotificationsAndroid : DeviceNotifications
	{
		/// <summary>
		/// Java library exposing useful functions
		/// </summary>
		private AndroidJavaObject _s8AndroidUtils;

		/// <summary>
		/// Binds the Java helper to the current Unity activity. Each instance creates its own
		/// helper.
		/// </summary>
		public DeviceNotificationsAndroid()
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			_s8AndroidUtils = new AndroidJavaObject("com.belsavel.S8DeviceNotifications", currentActivity);
		}

		public override string NotificationToken
		{
			get {
				// The project id is passed to Java on every read, so the token is fetched fresh
				// each time.
				return _s8AndroidUtils.Call<string>("getNotificationToken", Singleton<SharedConstants>.Instance.AndroidProjectId);
			}
		}
		
		public override void RegisterForRemoteNotification()
		{
			// no additionnal step necessary on Android
		}
		
		public override void UnregisterForRemoteNotification()
		{
			_s8AndroidUtils.Call("removeNotificationToken");
		}

		/// <summary>
		/// Schedule a local notification. Will be displayed by the OS after the
		/// given delay has passed
		/// </summary>
		public override void ScheduleNotification(int seconds, string message, string header)
		{
			// PlayerPrefs returns 0 for a missing key, so ids run 0, 1, 2… from the last reset.
			// CancelAllLocalNotifications relies on ids being contiguous.
			int notificationId = PlayerPrefs.GetInt("androidNotificationCount");
			_s8AndroidUtils.Call("scheduleNotification", notificationId, seconds, header, message);
			// The counter advances only after the Java call returns, so a throwing call does not
			// use up an id.
			PlayerPrefs.SetInt("androidNotificationCount", notificationId + 1);
		}
		
		/// <summary>
		/// Cancel all local notifications
		/// </summary>	
		public override void CancelAllLocalNotifications()
		{
			string log = "CancelAllLocalNotifications:\n";
			// Cancels every id issued since the last reset, for example ids 0–2 when the counter
			// is 3.
			for(int i=0; i < PlayerPrefs.GetInt("androidNotificationCount"); i++) {
				_s8AndroidUtils.Call("cancelNotification", i);
				log += string.Format("Cancel notification id:{0}\n" , i);
			}
			// Resets the counter so the next scheduled notification reuses id 0.
			PlayerPrefs.SetInt("androidNotificationCount", 0);
			Debug.Log(log);
		}
		
		/// <summary>
		/// Clear all local notifications
		/// </summary>	
		public override void ClearAllLocalNotifications()
		{
			_s8AndroidUtils.Call("cancelAllRemoteNotification");
		}
		
		/// <summary>
		/// Clear all remote notifications
		/// </summary>	
		public override void ClearAllRemoteNotifications()
		{
			_s8AndroidUtils.Call("cancelAllRemoteNotification");
		}
	}
}
