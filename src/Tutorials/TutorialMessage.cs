using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Tutorials
{
	/// <summary>
	/// A tutorial definition: its steps in order, and the actions that run for the whole tutorial.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class TutorialMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public int tutorialId;
		[ProtoMember(2)]
		public TutorialStepMessage[] steps;
		[ProtoMember(3)]
		public TutorialActionMessage[] actions;
	}
}
