namespace Belsavel.Game
{
	/// <summary>
	/// Which player setting governs a local notification, given as the LocalNotificationPriority id
	/// that AppScheduleLocalNotification takes first: System notifications are time based only
	/// (a grocer repaired), Game notifications follow the player's notification preference (an
	/// ingredient restocked).
	/// </summary>
	public enum AppLocalNotificationCategory
	{
		System = LocalNotificationPriority.kGrocerRepaired,
		Game = LocalNotificationPriority.kItemRestocked
	}
}
