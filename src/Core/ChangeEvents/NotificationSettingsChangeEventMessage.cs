using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Core.GameContext;

namespace Belsavel.Core.ChangeEvents
{
	/// <summary>
	/// Sends the user's whole notification settings after one of them changed.
	/// </summary>
	[ProtoContract]
	public class NotificationSettingsChangeEventMessage : ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage { get; private set; }

		[ProtoMember(2)]
		public NotificationSettingsMessage notificationSettings;

		/// <summary>
		/// Leaves the header null for the deserializer.
		/// </summary>
		public NotificationSettingsChangeEventMessage() { }

		public NotificationSettingsChangeEventMessage(NotificationSettingsMessage notificationSettings) : this()
		{
			ChangeEventMessage = new ChangeEventMessage();
			this.notificationSettings = notificationSettings;
		}
	}
}
