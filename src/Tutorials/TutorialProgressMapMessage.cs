using System;
using Belsavel.Core.Protobuf;

namespace Belsavel.Tutorials
{
	/// <summary>
	/// The user's progress on each tutorial started, keyed by tutorial id.
	/// </summary>
	[Serializable]
	[ProtoContractTemplate]
	public class TutorialProgressMapMessage : ProtobufDictionary<int, TutorialProgressMessage>
	{
		public TutorialProgressMapMessage() : base() { }
	}
}
