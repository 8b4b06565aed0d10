using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	/// <summary>
	/// The player's loot customer records keyed by the customer's item id.
	/// </summary>
	[Serializable]
	[ProtoContractTemplate]
	public class UserLootCustomerDictionaryMessage : ProtobufDictionary<int, UserLootCustomerMessage> { }
}
