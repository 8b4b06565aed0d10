using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	/// <summary>
	/// A loot customer's spawn intervals keyed by the user level they start at.
	/// </summary>
	[Serializable]
	[ProtoContractTemplate]
	public class NPCSpawnIntervalDictionaryMessage : ProtobufDictionary<int, NPCSpawnIntervalMessage> { }
}
