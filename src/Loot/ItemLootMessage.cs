using ProtoBuf;

using Belsavel.Core.Protobuf;

namespace Belsavel.Loot
{
	/// <summary>
	/// The item a loot drop is bound to: an event drops the loot only when it happens on a cell
	/// holding this item (and, when secondaryItemId is set, this secondary item).
	/// </summary>
	[System.Serializable]
	[ProtoContract]
	public class ItemLootMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public int itemId;

		/// <summary>
		/// 0 when the loot does not depend on a secondary item.
		/// </summary>
		[ProtoMember(2)]
		public int secondaryItemId;
	}
}
