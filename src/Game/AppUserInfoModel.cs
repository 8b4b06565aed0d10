/*
 * A game-context model over a protobuf message that holds the base user info and the last
 * fast-simulation time. AppUserInfo exposes both through its Data message, and only the time is
 * settable.
 */
namespace Belsavel.Game
{
	using System;
	using Belsavel.Core;
	using Belsavel.Core.GameContext;
	using Belsavel.Core.Protobuf;
	using ProtoBuf;

	// Model of the app info
	public class AppUserInfo : GameContextModel<AppUserInfoMessage, AppUserInfo>
	{
		public AppUserInfo()
		{
		}
		
		public long LastFastSimulationTime
		{
			get { return this.Data.lastFastSimulationTime; }
			set { this.Data.lastFastSimulationTime = value; }
		}

		public UserInfoMessage UserInfo
		{
			get { return this.Data.UserInfo; }
		}
	}

	[ProtoContract] [Serializable]
	public class AppUserInfoMessage : ProtobufMessage, IUserInfoMessage
	{
		public AppUserInfoMessage()
		{
		}

		[ProtoMember(1, Name = @"baseUserInfoMessage")]
		private Belsavel.Core.GameContext.UserInfoMessage _baseUserInfoMessage;
		public Belsavel.Core.GameContext.UserInfoMessage UserInfo
		{
			get { return this._baseUserInfoMessage; }
		}
		
		/// <summary>
		/// Serialized as protobuf field 2; field 1 is the base user info message.
		/// </summary>
		[ProtoMember(2)]
		public long lastFastSimulationTime;
	}
}
