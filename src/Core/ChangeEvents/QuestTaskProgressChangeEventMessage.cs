using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
	/// <summary>
	/// The progress of a quest task, identified by quest id and task index, after it changed.
	/// </summary>
	[ProtoContract]
	public class QuestTaskProgressChangeEventMessage : ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage { get; private set; }

		[ProtoMember(2)]
		public int questId;

		[ProtoMember(3)]
		public int taskIndex;

		[ProtoMember(4)]
		public float progress;

		/// <summary>
		/// Leaves the header null for the deserializer.
		/// </summary>
		public QuestTaskProgressChangeEventMessage() { }

		public QuestTaskProgressChangeEventMessage(int questId, int taskIndex, float progress) : this()
		{
			ChangeEventMessage = new ChangeEventMessage();
			this.questId = questId;
			this.taskIndex = taskIndex;
			this.progress = progress;
		}
	}
}
