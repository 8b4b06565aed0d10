/*
 * A protobuf change event recording servings handed out from a counter.
 * CounterCellBehaviour.ServeFood builds it before consuming its spice queue, so income, quantity
 * and secondaryItemId describe the counter as it was just before serving. Loot and identity
 * members delegate to the wrapped cell event.
 */
using UnityEngine;

using ProtoBuf;
using Belsavel.Core.Protobuf;

using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Loot;

namespace Belsavel.Game.ChangeEvents
{
    [ProtoContract]
    public class ServeFoodChangeEventMessage : ProtobufMessage, IChangeEvent, ILootDropChangeEvent
    {
        [ProtoMember(1, IsRequired = true)]
        public CellChangeEventMessage cellChangeEventMessage = null;

        /// <summary>
        /// Tags 2 to 4 are optional, so each reads back as 0 when absent.
        /// </summary>
        [ProtoMember(2, IsRequired = false)]
        public int income = 0;

        [ProtoMember(3, IsRequired = false)]
        public int quantity = 0;

        [ProtoMember(4, IsRequired = false)]
        public int secondaryItemId = 0;

        #region Constructors
        public ServeFoodChangeEventMessage() : base()
        {
        }

        /// <summary>
        /// Argument order is (income, quantity, secondaryItemId, cellId), with the cell id last.
        /// </summary>
        public ServeFoodChangeEventMessage(int income, int quantity, int secondaryItemId, ulong cellId) : this()
        {
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
            this.income            = income;
            this.quantity          = quantity;
            this.secondaryItemId   = secondaryItemId;
        }
        #endregion

        #region IChangeEvent
        public ChangeEventMessage ChangeEventMessage 
        {
            get
            {
                return cellChangeEventMessage.ChangeEventMessage;
            }
        }
        #endregion

        #region ILootDropChangeEvent Methods
        public bool IsValid(ItemLootMessage itemLoot)
        {
            return cellChangeEventMessage.IsValid(itemLoot);
        }

        public string LootHashPrefix()
        {
            // Cell event prefix plus this class name, keeping serve events apart from other event
            // types on the same cell.
            return cellChangeEventMessage.LootHashPrefix() + GetType().Name;
        }

        public Vector3 DropPosition()
        {
            return cellChangeEventMessage.DropPosition();
        }
        #endregion
    }
}
