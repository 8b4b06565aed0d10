using System;
using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// The user's own record as the server keeps it: identity, progress, currencies, unlocked
	/// items and settings. A game's user info message holds one (see IUserInfoMessage).
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class UserInfoMessage : ProtobufMessage
	{
		/// <summary>
		/// Zero or less for user info that did not come from the server (bootstrapped data).
		/// </summary>
		[ProtoMember(1)]
		public int id;
		[ProtoMember(2)]
		public string mobId;
		[ProtoMember(3)]
		public int level;
		[ProtoMember(4)]
		public int experience;
		[ProtoMember(5)]
		public int cash;
		[ProtoMember(6)]
		public int favorAmount;
		[ProtoMember(7)]
		public int happiness;
		/// <summary>
		/// Starts empty so an unlock can be added without a null check; the server's ids are
		/// appended to it.
		/// </summary>
		[ProtoMember(8)]
		public List<string> unlockedItemIds = new List<string>();
		[ProtoMember(9)]
		public UserSettingsMessage settings;
		/// <summary>
		/// The server's clock in seconds when it answered, used to set TimeUtils.timeSkew. A double
		/// keeps whole seconds exact at current epoch values.
		/// </summary>
		[ProtoMember(10)]
		public double serverTime;
	}
}
