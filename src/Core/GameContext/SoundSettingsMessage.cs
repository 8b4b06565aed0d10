using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// The user's sound switches, part of the user settings. SoundSettingsChangeEventMessage sends
	/// the whole message when either switch changes.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class SoundSettingsMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public bool isEffectsSoundEnabled;
		[ProtoMember(2)]
		public bool isMusicSoundEnabled;
	}
}
