using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// The settings part of the user info: sound and notifications.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class UserSettingsMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public SoundSettingsMessage soundSettings;
		[ProtoMember(2)]
		public NotificationSettingsMessage notificationSettings;
	}
}
