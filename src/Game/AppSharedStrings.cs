/*
 * Holds the game's user-facing text as public static strings, read directly by code such as the
 * ground-block purchase dialogs. Entries containing {0} or {1} are composite formats for
 * string.Format, and callers must supply that many arguments. For example, ItemLockedMessageFormat
 * with "Oven" and 5 gives "Unlock Oven when you reach Level 5!". The fields are static but not
 * const or readonly, so any code can replace them at run time.
 */
namespace Belsavel.Game
{
	/// <summary>
	/// app's global shared strings
	/// </summary>
	public class AppSharedStrings 
	{
		public	static	string ItemLockedLevelString = "Level {0}";
		public static string ItemLockedMaxLevelString = "Max";
		/// <summary>
		/// {1} is filled with a level number and {0} with what gets unlocked.
		/// </summary>
		public static string ItemLockedMessageFormat = "Unlock {0} when you reach Level {1}!";
		public static string ItemLimitMessageFormat = "Unlock more {0} when you reach Level {1}!";
		public static string ItemMaxMessageFormat = "You've reached the current limit of {0} you can have in your bakery!";
		public	static	string CustomerTipStringFormat = "+ {0} coins";

		public static string DiscoveryInProgressString = "Learning...";

		public static string GemStore = "Gem Store";
		public static string CoinStore = "Coin Store";
		
		public static string FailMessageTitle = "Oops!";
		public static string FailMessageBodyNotEnoughFavor = "Not enough gems!";
		public static string FailMessageBodyNotEnoughCoins = "Not enough coins!";
		public static string FailMessageBodyNotEnoughCounters = "You're out of space to serve food! Buy more counters!";
		public static string FailMessageBodyTooManyFBFriends = "Sorry, you can only select {0} Facebook friends at once.";
		public static string FailMessageBodySocialNoSelections = "Tap the boxes to select friends!";
		/// <summary>
		/// Needs two arguments, whereas most failure bodies here take none.
		/// </summary>
		public static string FailMessageBodyRepairGrocerForIngredients = "Repair the {0} to unlock {1}!";
		public static string FailMessageBodySourceNotFoundForIngredients = "Sorry, ingredient source not found! Check out market";
		
		public	static	string	MobId = "Support ID: {0}";
		/// <summary>
		/// Contains a line break, so the formatted id prints on its own line.
		/// </summary>
		public	static	string	UserId = "User ID:\n{0}";
	
		public	static	string	CurrencyPurchaseFavorAmountConfirmation = "+{0} Gems!";
		public	static	string	CurrencyPurchaseCurrencyAmountConfirmation = "+{0} Coins!";

		public	static string	AppVersionFormat = "Hometown Bakery2 {0}";

		public	static string RepairBuilding = "Repairing: {0}";
		public	static string OpeningBuilding = "Opening: {0}";

		public	static string ItemStoredSuccessMessage = "Stored in Market";
		
		public	static	string FBConnectButtonString = "FB Connect";
		public	static	string FBLogoutButtonString = "FB Logout";
		
		public	static	string SocialButtonGifts = "Accept & Send";
		public	static	string SocialButtonRequests = "Help Friends";
		public	static	string SocialButtonFriends = "Ask for Help";
		
		/// <summary>
		/// {0} is a count: 3 gives "3 gifts accepted and returned".
		/// </summary>
		public	static	string SocialReceivedGifts = "{0} gifts accepted and returned";
		public	static	string SocialSentGifts = "{0} gifts sent to friends";
		public	static	string SocialRequestedGifts = "{0} requests sent to friends";
		
		public	static	string FBInviteFriends = "Invite Friends";
		public	static	string FBSelectFriends = "Select Friends";
		public	static	string FBRequestFromFriends = "Send Requests";
		
		public	static	string FBLoginReward = "{0} GEMS FREE!";

		public	static	string FBComingSoonHeader = "Coming Soon!";
		public	static	string FBComingSoon = "Connect to Facebook to get special baking boosts from your friends!";
	}
}
