/*
 * Four int category constants numbered 0 through 3, one per notification area.
 */
namespace Belsavel.Game
{
	public static class LocalNotificationCategory
	{
		public const int kCooking = 0;
		public const int kGrocer = 1;
		public const int kConstruction = 2;
		public const int kExpansion = 3;
	}
}
