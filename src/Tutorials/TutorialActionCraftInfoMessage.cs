using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Tutorials
{
	/// <summary>
	/// The craft a tutorial action is about (TutorialActionMessage.craftInfo).
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class TutorialActionCraftInfoMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public int craftId;
	}
}
