using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

/// <summary>
/// The intro dialog of a quest (QuestMessage.introView): the guide's image and text, shown after
/// its delay; a mandatory intro is shown before the quest can be used.
/// </summary>
[Serializable]
[ProtoContract]
public class IntroViewMessage : ProtobufMessage
{
	[ProtoMember(1)]
	public string text;
	[ProtoMember(2)]
	public string image;
	/// <summary>
	/// Seconds before the intro dialog appears.
	/// </summary>
	[ProtoMember(3)]
	public float delay;
	[ProtoMember(4)]
	public bool mandatory;
}
