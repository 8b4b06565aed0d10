using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// A help request another player sent to this user.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class ReceivedRequestMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public string requestId;
		[ProtoMember(2)]
		public string senderName;
	}
}
