using System;
using Belsavel.Core.Protobuf;

namespace Belsavel.Tutorials
{
	/// <summary>
	/// The tutorial definitions of the game context, keyed by tutorial id.
	/// </summary>
	[Serializable]
	[ProtoContractTemplate]
	public class TutorialMapMessage : ProtobufDictionary<int, TutorialMessage>
	{
		public TutorialMapMessage() : base() { }
	}
}
