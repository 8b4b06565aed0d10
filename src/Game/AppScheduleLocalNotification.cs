namespace Belsavel.Game
{
	/// <summary>
	/// One local notification that an IAppNotificationDataSource asks to have scheduled: its
	/// priority (a LocalNotificationPriority id), its kind (a LocalNotificationCategory id), the
	/// seconds from now it fires at, the item it is about, and the string key of its text with the
	/// values the text is formatted with.
	/// </summary>
	public class AppScheduleLocalNotification
	{
		public AppScheduleLocalNotification(int priority, int notificationType, int fireOffset, int itemId, string alertBodyTextKey, params object[] alertBodyArgs)
		{
			Priority = priority;
			NotificationType = notificationType;
			FireOffset = fireOffset;
			ItemId = itemId;
			AlertBodyTextKey = alertBodyTextKey;
			AlertBodyArgs = alertBodyArgs;
		}

		/// <summary>
		/// A notification about no item that fires on time alone (an expansion completes).
		/// </summary>
		public AppScheduleLocalNotification(int notificationType, string alertBodyTextKey, int fireOffset)
			: this(LocalNotificationPriority.kExpansionComplete, notificationType, fireOffset, 0, alertBodyTextKey)
		{
		}

		public int Priority { get; private set; }
		public int NotificationType { get; private set; }
		public int FireOffset { get; private set; }
		public int ItemId { get; private set; }
		public string AlertBodyTextKey { get; private set; }
		public object[] AlertBodyArgs { get; private set; }
	}
}
