using System;
using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// What other players sent this user. A list the server leaves out reads as null.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class NewsMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public List<ReceivedRequestMessage> receivedRequests;
		[ProtoMember(2)]
		public List<GiftMessage> receivedGifts;
	}
}
