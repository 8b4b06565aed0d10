/*
 * Protobuf contract for one quest's definition: id and title, links to other quests by id, level
 * and rating limits, release and expiration times, rewards, tasks, time limit, flags and view
 * descriptions. Each ProtoMember number is the field's wire tag, so renumbering or reusing a tag
 * breaks reading data already serialized with the old layout. The class only carries data and has
 * no behaviour of its own.
 */
using System;
using Belsavel.Core.GameContext;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
	[Serializable]
	[ProtoContract]
	public class QuestMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public int questId;
		[ProtoMember(2)]
		public string title;
		[ProtoMember(3)]
		public int[] parentIds;
		[ProtoMember(4)]
		public int[] orParentIds;
		/// <summary>
		/// Stored as a plain int; the nested CustomType enum has members numbered 0 to 12 in
		/// declaration order, None being 0.
		/// </summary>
		[ProtoMember(5)]
		public int customType;
		[ProtoMember(6)]
		public string chainName;
		[ProtoMember(7)]
		public int displayPriority;
		[ProtoMember(8)]
		public int externalPriority;
		[ProtoMember(9)]
		public int expirationRewardFavorCost;
		[ProtoMember(10)]
		public long expirationTime;
		[ProtoMember(11)]
		public string icon;
		[ProtoMember(12)]
		public int guideId;
		[ProtoMember(13)]
		public short maxLevel;
		[ProtoMember(14)]
		public short minLevel;
		[ProtoMember(15)]
		public short minRating;
		[ProtoMember(16)]
		public long releaseTime;
		[ProtoMember(17)]
		public int rewardCash;
		[ProtoMember(18)]
		public int rewardSecondary;
		[ProtoMember(19)]
		public int rewardExperience;
		[ProtoMember(20)]
		public int rewardFavorPoints;
		[ProtoMember(21)]
		public int rewardFood;
		[ProtoMember(22)]
		public short rewardStars;
		[ProtoMember(23)]
		public short rewardEnergy;
		[ProtoMember(24)]
		public int rewardItemId;
		[ProtoMember(25)]
		public string rewardImageName;
		[ProtoMember(26)]
		public bool rewardHidden;
		[ProtoMember(27)]
		public int rewardItemQuantity;
		[ProtoMember(28)]
		public int rewardUnlockItemId;
		[ProtoMember(29)]
		public int rewardUnlockCraftId;
		[ProtoMember(30)]
		public int rewardUnlockExpansionId;
		[ProtoMember(31)]
		public string rewardAction;
		[ProtoMember(32)]
		public QuestTaskMessage[] tasks;
		[ProtoMember(33)]
		public int timeLimit;
		/// <summary>
		/// The global:: prefix resolves these view types from the global namespace, not from the
		/// Belsavel namespaces.
		/// </summary>
		[ProtoMember(34)]
		public global::DetailsViewMessage detailsView;
		[ProtoMember(35)]
		public global::RewardViewMessage rewardView;
		[ProtoMember(36)]
		public global::IntroViewMessage introView;
		[ProtoMember(37)]
		public global::ExpirationViewMessage expirationView;
		[ProtoMember(38)]
		public global::IllustrationViewMessage[] illustrationViews;
		[ProtoMember(39)]
		public int[] childIds;
		[ProtoMember(40)]
		public int flags;

		public enum CustomType
		{
			None,
			MasterySet,
			Tutorial,
			Guided,
			Guestbook,
			HiddenTrigger,
			HiddenTriggerNoPopup,
			HiddenAutoStart,
			UniqueCollection,
			Recurring,
			Milestone,
			Featured,
			StageEvent	
		}
	}
}
