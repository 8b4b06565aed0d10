/*
 * Eight int priorities run 0 through 7 without gaps, so each kind is distinct; adding one mid-list
 * means renumbering those after it.
 */
namespace Belsavel.Game
{
	public static class LocalNotificationPriority
	{
		// Time Based Only
		public const int kGrocerRepaired = 0;
		public const int kExpansionComplete = 1;
		
		// User Pref Notifications
		public const int kApplianceFinished = 2;
		public const int kAllItemsCooked = 3;
		public const int kAllItemsRestocked = 4;
		public const int kItemCooked = 5;
		public const int kItemRestocked = 6;
		
		// Always On
		public const int kCoffeeRefilled = 7;
	}
}
