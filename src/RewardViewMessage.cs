using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

/// <summary>
/// The image the quest-complete banner shows for a quest (QuestMessage.rewardView).
/// </summary>
[Serializable]
[ProtoContract]
public class RewardViewMessage : ProtobufMessage
{
	[ProtoMember(1)]
	public string image;
}
