using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Tutorials
{
	/// <summary>
	/// One action of a tutorial or of a tutorial step: the action class to run and what it acts
	/// on. Each action reads the fields it needs.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class TutorialActionMessage : ProtobufMessage
	{
		/// <summary>
		/// The action's class name (for example "TutorialActionHideHUD"); the full name works too.
		/// </summary>
		[ProtoMember(1)]
		public string type;
		/// <summary>
		/// Wait after the step starts before the action starts, in milliseconds.
		/// </summary>
		[ProtoMember(2)]
		public int delayMs;
		/// <summary>
		/// Whether the action is undone (OnActionEnded) when its step or tutorial ends.
		/// </summary>
		[ProtoMember(3)]
		public bool revertsOnEnded;
		/// <summary>
		/// The board cell the action works on (TutorialActionCellInfo).
		/// </summary>
		[ProtoMember(4)]
		public ulong cellId;
		/// <summary>
		/// The item the action is about, for example the ingredient the grocer dialog offers.
		/// </summary>
		[ProtoMember(5)]
		public int itemId;
		/// <summary>
		/// For a dialog action: seconds after the dialog shows at which the step may go on while
		/// the dialog stays open; 0 waits for the player to close it (TutorialActionDialogInfo).
		/// </summary>
		[ProtoMember(6)]
		public float autoAdvanceDelay;
		[ProtoMember(7)]
		public TutorialActionCraftInfoMessage craftInfo;
	}
}
