using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Core.GameContext;

namespace Belsavel.Core.ChangeEvents
{
	/// <summary>
	/// Sends the user's whole sound settings after one of them changed.
	/// </summary>
	[ProtoContract]
	public class SoundSettingsChangeEventMessage : ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage { get; private set; }

		[ProtoMember(2)]
		public SoundSettingsMessage soundSettings;

		/// <summary>
		/// Leaves the header null for the deserializer.
		/// </summary>
		public SoundSettingsChangeEventMessage() { }

		public SoundSettingsChangeEventMessage(SoundSettingsMessage soundSettings) : this()
		{
			ChangeEventMessage = new ChangeEventMessage();
			this.soundSettings = soundSettings;
		}
	}
}
