using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// One task of a quest definition (QuestMessage.tasks): its place in the quest, its amount and
	/// what the quest log shows for it.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class QuestTaskMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public int taskIndex;
		/// <summary>
		/// The task's amount, for example the coins a spend-coins task asks for.
		/// </summary>
		[ProtoMember(2)]
		public int value;
		[ProtoMember(3)]
		public string text;
		[ProtoMember(4)]
		public string hint;
		[ProtoMember(5)]
		public string image;
		[ProtoMember(6)]
		public string actionButtonText;
		/// <summary>
		/// The quest action command run from the quest log, or null when the task has none.
		/// </summary>
		[ProtoMember(7)]
		public string action;
		/// <summary>
		/// The task kind's wire number (see QuestTaskType and AppQuestTaskType); QuestManager
		/// makes the task class from it.
		/// </summary>
		[ProtoMember(8)]
		public int taskType;
		/// <summary>
		/// What the task counts: an event or an item matches when any criterion matches it, and
		/// every one does when there is none. Empty rather than null when the data has none.
		/// </summary>
		[ProtoMember(9)]
		public QuestTaskCriterionMessage[] criteria = new QuestTaskCriterionMessage[0];
		/// <summary>
		/// The favor points (gems) that skipping the task costs.
		/// </summary>
		[ProtoMember(10)]
		public int skipCost;
	}
}
