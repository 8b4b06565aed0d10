using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// The shared part of a puzzle level's definition (a game's level message exposes it through
	/// ILevelDataMessage): the levels that unlock it and the levels it unlocks.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class LevelDataMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public int[] parentIds;
		[ProtoMember(2)]
		public int[] childIds;
	}
}
