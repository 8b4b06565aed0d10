using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	/// <summary>
	/// When a loot customer may come back, from one user level on: not before intervalMin seconds
	/// after it last left; from then its arrival weight grows from arrivalProbabilityMin to
	/// arrivalProbabilityMax, reached at intervalMax seconds.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class NPCSpawnIntervalMessage : ProtobufMessage
	{
		[ProtoMember(1)] public long intervalMin;
		[ProtoMember(2)] public long intervalMax;
		[ProtoMember(3)] public float arrivalProbabilityMin;
		[ProtoMember(4)] public float arrivalProbabilityMax;
	}
}
