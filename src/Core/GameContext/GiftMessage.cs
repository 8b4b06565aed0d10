using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// A gift another player sent: a quantity of one item.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class GiftMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public string giftId;
		[ProtoMember(2)]
		public string senderName;
		[ProtoMember(3)]
		public int itemId;
		[ProtoMember(4)]
		public int itemQuantity;
	}
}
