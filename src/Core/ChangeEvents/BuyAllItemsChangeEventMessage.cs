using System.Collections.Generic;

using ProtoBuf;

using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
	/// <summary>
	/// Buys every missing part of something at once with favor points: the items and quantities
	/// bought, in matching order, and what the purchase was for (one of the game's buy-all
	/// sources).
	/// </summary>
	[ProtoContract]
	public class BuyAllItemsChangeEventMessage : ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage { get; private set; }

		[ProtoMember(2)]
		public int source;

		[ProtoMember(3)]
		public List<int> itemIds = new List<int>();

		[ProtoMember(4)]
		public List<int> quantities = new List<int>();

		/// <summary>
		/// Leaves the header null for the deserializer.
		/// </summary>
		public BuyAllItemsChangeEventMessage() { }

		public BuyAllItemsChangeEventMessage(int source) : this()
		{
			ChangeEventMessage = new ChangeEventMessage();
			this.source = source;
		}
	}
}
