using Belsavel.Core.Protobuf;
using Belsavel.Items;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The items the user keeps in storage, by item id.
	/// </summary>
	[System.Serializable]
	[ProtoContractTemplate]
	public class UserItemDictionaryMessage : ProtobufDictionary<int, UserItemMessage>
	{
	}
}
