using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

/// <summary>
/// The quest dialog's flavour text and quest-giver image for a quest (QuestMessage.detailsView).
/// </summary>
[Serializable]
[ProtoContract]
public class DetailsViewMessage : ProtobufMessage
{
	[ProtoMember(1)]
	public string text;
	[ProtoMember(2)]
	public string image;
}
