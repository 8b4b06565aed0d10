using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

/// <summary>
/// One illustration of a quest (QuestMessage.illustrationViews). No code reads its fields yet,
/// so it declares none; fields the server sends are skipped when read.
/// </summary>
[Serializable]
[ProtoContract]
public class IllustrationViewMessage : ProtobufMessage
{
}
