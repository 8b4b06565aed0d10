using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// The shared part of a puzzle board slot's definition (a game's slot message exposes it through
	/// ITileSlotMessage). The shared puzzle code reads none of its fields: a game adds its own in the
	/// message that carries it.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class TileSlotMessage : ProtobufMessage
	{
	}
}
