using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Tutorials
{
	/// <summary>
	/// The user's progress on one tutorial: its state and the last checkpoint step reached.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class TutorialProgressMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public TutorialProgressState state;
		/// <summary>
		/// 0 before the first checkpoint.
		/// </summary>
		[ProtoMember(2)]
		public int stepId;
	}
}
