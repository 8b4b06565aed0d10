using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Every expansion of the game by expansion id, as the "Expansions" game-context model.
	/// Values are the game's expansion messages (each an IExpansionMessage), stored as objects so
	/// one dictionary serves the framework's list and the game's.
	/// </summary>
	[System.Serializable]
	[ProtoContractTemplate(true)]
	public class ExpansionDictionaryMessage : ProtobufDictionary<int, object>
	{
	}
}
