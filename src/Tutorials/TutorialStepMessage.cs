using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Tutorials
{
	/// <summary>
	/// One step of a tutorial: its actions and what the guide says while it runs.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class TutorialStepMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public int stepId;
		/// <summary>
		/// Seconds to wait before the step starts.
		/// </summary>
		[ProtoMember(2)]
		public float delay;
		/// <summary>
		/// Progress is saved when the tutorial reaches a checkpoint step, and a later start resumes
		/// there.
		/// </summary>
		[ProtoMember(3)]
		public bool isCheckpoint;
		[ProtoMember(4)]
		public TutorialActionMessage[] actions;
		/// <summary>
		/// The guide's words; no guide dialog shows when empty.
		/// </summary>
		[ProtoMember(5)]
		public string dialogText;
		[ProtoMember(6)]
		public string characterImageName;
		/// <summary>
		/// The speech bubble's offset, x, y and optionally z.
		/// </summary>
		[ProtoMember(7)]
		public float[] bubbleOffset;
		[ProtoMember(8)]
		public int bubbleDirection;
		[ProtoMember(9)]
		public int bubbleAnchor;
		/// <summary>
		/// A board cell the tutorial's arrow points at during the step; 0 for none.
		/// </summary>
		[ProtoMember(10)]
		public ulong arrowCellId;
	}
}
