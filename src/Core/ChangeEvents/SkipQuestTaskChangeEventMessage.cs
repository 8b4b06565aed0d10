using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
	/// <summary>
	/// Skips a quest task, identified by quest id and task index, for its skip cost.
	/// </summary>
	[ProtoContract]
	public class SkipQuestTaskChangeEventMessage : ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage { get; private set; }

		[ProtoMember(2)]
		public int questId;

		[ProtoMember(3)]
		public int taskIndex;

		[ProtoMember(4)]
		public int skipCost;

		/// <summary>
		/// Leaves the header null for the deserializer.
		/// </summary>
		public SkipQuestTaskChangeEventMessage() { }

		public SkipQuestTaskChangeEventMessage(int questId, int taskIndex, int skipCost) : this()
		{
			ChangeEventMessage = new ChangeEventMessage();
			this.questId = questId;
			this.taskIndex = taskIndex;
			this.skipCost = skipCost;
		}
	}
}
