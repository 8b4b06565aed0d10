using System;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// The user's progress on each started quest, keyed by quest id.
	/// </summary>
	[Serializable]
	[ProtoContractTemplate]
	public class QuestProgressMapMessage : ProtobufDictionary<int, QuestProgressMessage>
	{
		public QuestProgressMapMessage() : base() { }
	}
}
