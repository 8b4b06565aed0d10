using Belsavel.Core;

namespace Belsavel.Game
{
	/// <summary>
	/// The player's loot customers (the per-user twin of LootCustomerList): when each last left.
	/// A player with no record of a customer has never seen it leave.
	/// </summary>
	public class UserLootCustomerList : GameContextModel<UserLootCustomerDictionaryMessage, UserLootCustomerList>
	{
		public UserLootCustomerMessage LoadById(int itemId)
		{
			if (Data == null || !Data.data.ContainsKey(itemId))
			{
				return null;
			}
			return Data.data[itemId];
		}

		/// <summary>
		/// Records the leave time, adding the customer's record when it has none.
		/// </summary>
		public void UpdateLastLeaveTime(int itemId, long lastLeaveTime)
		{
			UserLootCustomerMessage message = LoadById(itemId);
			if (message == null)
			{
				message = new UserLootCustomerMessage();
				message.itemId = itemId;
				if (Data != null)
				{
					Data.data[itemId] = message;
				}
			}
			message.lastLeaveTime = lastLeaveTime;
		}
	}
}
