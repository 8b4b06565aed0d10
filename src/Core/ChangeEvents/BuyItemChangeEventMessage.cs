using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
	/// <summary>
	/// Buys a quantity of an item. BuyAndStoreItemChangeEventMessage wraps it as its field 1.
	/// </summary>
	[ProtoContract]
	public class BuyItemChangeEventMessage : ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage { get; private set; }

		[ProtoMember(2)]
		public int itemId;

		[ProtoMember(3)]
		public int quantity;

		/// <summary>
		/// Leaves the header null for the deserializer.
		/// </summary>
		public BuyItemChangeEventMessage() { }

		/// <summary>
		/// Buys one of the item.
		/// </summary>
		public BuyItemChangeEventMessage(int itemId) : this(itemId, 1) { }

		public BuyItemChangeEventMessage(int itemId, int quantity) : this()
		{
			ChangeEventMessage = new ChangeEventMessage();
			this.itemId = itemId;
			this.quantity = quantity;
		}
	}
}
