using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// One criterion of a quest task (QuestTaskMessage.criteria): the item, ingredient or
	/// discovery id that the task's events must name.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class QuestTaskCriterionMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public int itemId;
	}
}
