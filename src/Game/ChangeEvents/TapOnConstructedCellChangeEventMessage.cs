/*
 * Protobuf change event recording a tap on a constructed cell. Field 1, which is required, wraps
 * the cell change event for the cell id. Field 2, which is optional, carries the item id.
 * ChangeEventMessage forwards to the wrapped message, so it needs cellChangeEventMessage set; the
 * two-argument constructor sets it, and the parameterless one leaves it null.
 */
using ProtoBuf;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
    [ProtoContract]
    public class TapOnConstructedCellChangeEventMessage : ProtobufMessage, IChangeEvent, ISerializableByteArray
    {
		[ProtoMember(1, IsRequired = true)]
        public CellChangeEventMessage cellChangeEventMessage;
		
		[ProtoMember(2, IsRequired = false)]
        public int 					  itemId;

        public ChangeEventMessage ChangeEventMessage
        {
            get
            {
                return this.cellChangeEventMessage.ChangeEventMessage;
            }
        }

        public TapOnConstructedCellChangeEventMessage()
        {
        }
		
		public TapOnConstructedCellChangeEventMessage(ulong cellId, int itemId) : this()
        {
            this.cellChangeEventMessage = new CellChangeEventMessage(cellId);
            this.itemId = itemId;
        }
    }
}
