using ProtoBuf;

using Belsavel.Core.Protobuf;

namespace Belsavel.Items
{
	/// <summary>
	/// An item's identity as the server sends it: its id and display name. As a line of a part or
	/// purchase list it also carries a quantity.
	/// </summary>
	[System.Serializable]
	[ProtoContract]
	public class ItemMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public int itemId;

		[ProtoMember(2)]
		public string name;

		[ProtoMember(3)]
		public int quantity;

		public ItemMessage() { }

		public ItemMessage(int itemId, int quantity)
		{
			this.itemId = itemId;
			this.quantity = quantity;
		}

		/// <summary>
		/// The key the user's unlocked list keeps for the item: its id as text, the form
		/// AppItemMessage.IsUnlocked looks up.
		/// </summary>
		public string ItemKey
		{
			get { return itemId.ToString(); }
		}
	}
}
