using System;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// The quest definitions of the game context, keyed by quest id.
	/// </summary>
	[Serializable]
	[ProtoContractTemplate]
	public class QuestMapMessage : ProtobufDictionary<int, QuestMessage>
	{
		public QuestMapMessage() : base() { }
	}
}
