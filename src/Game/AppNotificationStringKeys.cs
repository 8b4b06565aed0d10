/*
 * Eight const string keys for local notifications, each made of colon-separated segments sharing
 * one leading segment.
 */
namespace Belsavel.Game
{
	/// <summary>
	/// Cooking has item, all-items and reminder keys; grocer has those plus a constructed key;
	/// expansion has one key.
	/// </summary>
	public static class AppNotificationStringKeys
	{
		public const string kCookingItem = "LN:COOKING:ITEM";
		public const string kCookingAllItems = "LN:COOKING:ALLITEMS";
		public const string kGrocerItemRestocked = "LN:GROCER:ITEM";
		public const string kGrocerAllItemsRestocked = "LN:GROCER:ALLITEMS";
		public const string kGrocerConstructed = "LN:GROCER:CONSTRUCTED";
		public const string kExpansion = "LN:EXPANSION";
		public const string kCookingReminder = "LN:COOKING:REMINDER";
		public const string kGrocerReminder = "LN:GROCER:REMINDER";
    }
}
