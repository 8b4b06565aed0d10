/*
 * Protobuf message holding the user's puzzle level progress (tag 1) and whether hints are enabled
 * (tag 2), the latter marked with a server default of 1.
 */
using Belsavel.Core.GameContext;
using Belsavel.Levels;
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
	[Serializable]
	[ProtoContract]
	public class PuzzleUserInfoMessage: ProtobufMessage
	{
		[ProtoMember(1)]
		public LevelProgressDictionaryMessage levelProgress;

		[ProtoMember(2), S8ServerDefaultValue(1)]
		public bool isHintsEnabled;
	}
}
