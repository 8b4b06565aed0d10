/*
 * Protobuf-serialized change event carrying a discarded ingredient id and quantity. The
 * two-argument constructor also creates the required ChangeEventMessage at member 1, which the
 * parameterless constructor leaves null.
 */
using ProtoBuf;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.Items;

namespace Belsavel.Game.ChangeEvents
{
	[ProtoContract]
	public class DiscardIngredientChangeEventMessage : ProtobufMessage, IChangeEvent, ISerializableByteArray
	{
		public DiscardIngredientChangeEventMessage()
		{
		}
		
		public DiscardIngredientChangeEventMessage(int ingredientId, int quantity)
			: this()
		{
			this.ChangeEventMessage = new ChangeEventMessage();
			this.ingredientId = ingredientId;
			this.quantity = quantity;
		}
		
		[ProtoMember(1, IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage { get; set; }
		[ProtoMember(2)]
		public int ingredientId;
		[ProtoMember(3)]
		public int quantity;
	}
}
