namespace Belsavel.Game
{
	/// <summary>
	/// The game's local notifications: the kinds it schedules and the text key of each.
	/// </summary>
	public class AppNotificationManager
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
	}
}
