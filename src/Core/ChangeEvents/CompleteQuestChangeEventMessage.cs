using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
	/// <summary>
	/// Completes a quest whose tasks are all done; the server grants its rewards.
	/// </summary>
	[ProtoContract]
	public class CompleteQuestChangeEventMessage : ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage { get; private set; }

		[ProtoMember(2)]
		public int questId;

		/// <summary>
		/// Leaves the header null for the deserializer.
		/// </summary>
		public CompleteQuestChangeEventMessage() { }

		public CompleteQuestChangeEventMessage(int questId) : this()
		{
			ChangeEventMessage = new ChangeEventMessage();
			this.questId = questId;
		}
	}
}
