using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	/// <summary>
	/// The player's record of one loot customer: when it last left (was tapped).
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class UserLootCustomerMessage : ProtobufMessage
	{
		[ProtoMember(1)] public int itemId;
		[ProtoMember(2)] public long lastLeaveTime;
	}
}
