using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The expansions the user has started, by expansion id.
	/// </summary>
	[System.Serializable]
	[ProtoContractTemplate]
	public class UserExpansionDictionaryMessage : ProtobufDictionary<int, UserExpansionMessage>
	{
	}
}
