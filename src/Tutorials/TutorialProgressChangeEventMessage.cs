using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Tutorials
{
	/// <summary>
	/// The user's progress on a tutorial after it started, reached a checkpoint, completed or was
	/// skipped.
	/// </summary>
	[ProtoContract]
	public class TutorialProgressChangeEventMessage : ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage { get; private set; }

		[ProtoMember(2)]
		public int tutorialId;

		[ProtoMember(3)]
		public TutorialProgressState state;

		[ProtoMember(4)]
		public int stepId;

		/// <summary>
		/// Leaves the header null for the deserializer.
		/// </summary>
		public TutorialProgressChangeEventMessage() { }

		public TutorialProgressChangeEventMessage(int tutorialId, TutorialProgressState state, int stepId) : this()
		{
			ChangeEventMessage = new ChangeEventMessage();
			this.tutorialId = tutorialId;
			this.state = state;
			this.stepId = stepId;
		}
	}
}
