using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// The user's notification switch, part of the user settings. It may be absent from older user
	/// data, which UserInfo reads as notifications off.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class NotificationSettingsMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public bool isAllLocalNotificationEnabled;
	}
}
