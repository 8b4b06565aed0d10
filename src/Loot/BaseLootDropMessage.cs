using System;

using ProtoBuf;

using Belsavel.Core.Protobuf;
using Belsavel.Rewards;

namespace Belsavel.Loot
{
	/// <summary>
	/// A loot drop: the item whose events drop it, the item reward it drops (a loot item
	/// becomes currency through the reward factory) and the chance, in percent, that it falls.
	/// Drops sort by priority, lowest first. The drop is its own reward message.
	/// </summary>
	[System.Serializable]
	[ProtoContract]
	public class BaseLootDropMessage : ProtobufMessage, IComparable, ILootDropRewardMessage
	{
		[ProtoMember(1)]
		public int priority;

		[ProtoMember(2)]
		public ItemLootMessage itemLoot;

		[ProtoMember(3)]
		public int rewardItemId;

		[ProtoMember(4)]
		public int rewardQuantity;

		[ProtoMember(5)]
		public int dropChance;

		/// <summary>
		/// A direct cast: comparing to another type throws InvalidCastException.
		/// </summary>
		public int CompareTo(object obj)
		{
			var other = (BaseLootDropMessage)obj;
			return priority.CompareTo(other.priority);
		}

		/// <summary>
		/// A drop needs its item and a reward of at least one item.
		/// </summary>
		public bool IsValid()
		{
			return itemLoot != null && rewardItemId > 0 && rewardQuantity > 0;
		}

		public ILootDropRewardMessage GetLootDropReward()
		{
			return this;
		}

		public IRewardDescriptor getReward()
		{
			return new RewardDescriptor
			{
				ItemId = rewardItemId,
				ItemQuantity = rewardQuantity
			};
		}
	}
}
