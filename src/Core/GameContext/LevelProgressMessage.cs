using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// The user's result on one puzzle level (a game's progress message exposes it through
	/// ILevelProgressMessage).
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class LevelProgressMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public int score;
		[ProtoMember(2)]
		public int stars;
	}
}
