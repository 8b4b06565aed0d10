using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
	/// <summary>
	/// Starts a quest; the header's time is the quest's start time.
	/// </summary>
	[ProtoContract]
	public class StartQuestChangeEventMessage : ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage { get; private set; }

		[ProtoMember(2)]
		public int questId;

		/// <summary>
		/// Leaves the header null for the deserializer.
		/// </summary>
		public StartQuestChangeEventMessage() { }

		public StartQuestChangeEventMessage(int questId) : this()
		{
			ChangeEventMessage = new ChangeEventMessage();
			this.questId = questId;
		}
	}
}
