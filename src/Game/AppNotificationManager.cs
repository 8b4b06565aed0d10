using UnityEngine;

using Belsavel.Core;

namespace Belsavel.Game
{
	/// <summary>
	/// The game's local notifications. As the app goes to the background it has the device schedule
	/// what every IAppNotificationDataSource of the scene asks for (while the player has local
	/// notifications on); as it comes back they are cancelled. Also the kinds it schedules and the
	/// text key of each.
	/// </summary>
	public class AppNotificationManager : MonoBehaviour
	{
		/// <summary>
		/// Notification kinds (LocalNotificationCategory ids).
		/// </summary>
		public static class AppNotificationType
		{
			public const int EXPANSION_COMPLETE = LocalNotificationCategory.kExpansion;
		}

		/// <summary>
		/// The text key of each kind.
		/// </summary>
		public static class AppNotificationPrefix
		{
			public const string EXPANSION_COMPLETE = AppNotificationStringKeys.kExpansion;
		}

		void OnApplicationPause(bool paused)
		{
			DeviceNotifications.Instance.CancelAllLocalNotifications();
			if (!paused || !UserInfo.Instance.AllLocalNotificationEnabled)
			{
				return;
			}
			foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
			{
				var dataSource = behaviour as IAppNotificationDataSource;
				if (dataSource == null)
				{
					continue;
				}
				foreach (AppScheduleLocalNotification notification in dataSource.GetScheduledNotification())
				{
					string text = AppStrings.Instance.StringForKey(notification.AlertBodyTextKey, notification.AlertBodyArgs);
					DeviceNotifications.Instance.ScheduleNotification(notification.FireOffset, text, string.Empty);
				}
			}
		}
	}
}
