using ProtoBuf;

using Belsavel.Core.Protobuf;

namespace Belsavel.Items
{
	/// <summary>
	/// Turns a loot item into a reward: each item collected is worth rewardValue of the reward type
	/// instead of going to storage.
	/// </summary>
	[System.Serializable]
	[ProtoContract]
	public class RewardItemMessage : ProtobufMessage
	{
		/// <summary>
		/// NONE (an unset type) gives no currency, so the item stays an item reward.
		/// </summary>
		public enum ItemRewardType
		{
			ITEM_REWARD_TYPE_NONE = 0,
			ITEM_REWARD_TYPE_LOOT_CASH = 1,
			ITEM_REWARD_TYPE_LOOT_FAVOR = 2,
			ITEM_REWARD_TYPE_LOOT_ENERGY = 3,
			ITEM_REWARD_TYPE_LOOT_FOOD = 4
		}

		[ProtoMember(1)]
		public ItemRewardType rewardType;

		[ProtoMember(2)]
		public int rewardValue;
	}
}
