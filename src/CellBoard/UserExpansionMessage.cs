using ProtoBuf;

using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// An expansion the user has started: when its building time is over (matureTime, in
	/// TimeUtils.Now seconds) and whether it still waits for the finishing tap.
	/// </summary>
	[System.Serializable]
	[ProtoContract]
	public class UserExpansionMessage : ProtobufMessage
	{
		public enum UserExpansionState
		{
			NeedClick = 0,
			Complete = 1
		}

		[ProtoMember(1)]
		public int expansionId;

		[ProtoMember(2)]
		public long matureTime;

		[ProtoMember(3)]
		public UserExpansionState ExpansionState { get; set; }

		public UserExpansionMessage() { }

		public UserExpansionMessage(int expansionId, long matureTime)
		{
			this.expansionId = expansionId;
			this.matureTime = matureTime;
		}

		/// <summary>
		/// The building time is over.
		/// </summary>
		public bool IsMature
		{
			get { return TimeUtils.Now >= matureTime; }
		}

		/// <summary>
		/// Built and tapped: its floor is part of the board.
		/// </summary>
		public bool IsComplete
		{
			get { return ExpansionState == UserExpansionState.Complete; }
		}
	}
}
