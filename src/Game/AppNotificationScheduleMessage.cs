using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game
{
	/// <summary>
	/// One local-notification schedule of the app constants (AppConstantsMessage.notificationsSchedules).
	/// No code reads its fields yet, so it declares none; fields the server sends are skipped
	/// when read.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class AppNotificationScheduleMessage : ProtobufMessage
	{
	}
}
