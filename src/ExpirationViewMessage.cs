using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

/// <summary>
/// The view of a time-limited quest that expired (QuestMessage.expirationView). No code reads
/// its fields yet, so it declares none; fields the server sends are skipped when read.
/// </summary>
[Serializable]
[ProtoContract]
public class ExpirationViewMessage : ProtobufMessage
{
}
