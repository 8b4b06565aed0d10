using Belsavel.Core.Protobuf;

namespace Belsavel.Items
{
	/// <summary>
	/// Every item of the game by item id, as the "Items" game-context model. Values are the game's
	/// item messages (each an ICellBoardItemMessage), stored as objects so one dictionary serves
	/// the framework's lists and the game's.
	/// </summary>
	[System.Serializable]
	[ProtoContractTemplate(true)]
	public class ItemDictionaryMessage : ProtobufDictionary<int, object>
	{
	}
}
