/*
 * A protobuf change event for fertilizing a cooking cell, carrying the wrapped cell event plus the
 * favor cost paid. The IChangeEvent and loot-drop members all delegate to the inner
 * CellChangeEventMessage, so ids, validity checks and drop position come from the cell event.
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
    public class FertilizeCookingCraftChangeEventMessage : ProtobufMessage, IChangeEvent, ILootDropChangeEvent
    {
        [ProtoMember(1, IsRequired = true)]
        public CellChangeEventMessage cellChangeEventMessage = null;

        /// <summary>
        /// Optional tag 2, so a message without it reads back as a cost of 0.
        /// </summary>
        [ProtoMember(2, IsRequired = false)]
        public int favorCost = 0;

        #region Constructors
        public FertilizeCookingCraftChangeEventMessage() : base()
        {
        }

        /// <summary>
        /// Arguments are (cellId, favorCost), the reverse order of
        /// FertilizeServingCraftChangeEventMessage's constructor.
        /// </summary>
        public FertilizeCookingCraftChangeEventMessage(ulong cellId, int favorCost) : this()
        {
            this.favorCost = favorCost;
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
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
            // The cell event's prefix followed by this type's name, so prefixes differ from other
            // events on the same cell.
            return cellChangeEventMessage.LootHashPrefix() + GetType().Name;
        }

        public Vector3 DropPosition()
        {
            return cellChangeEventMessage.DropPosition();
        }
        #endregion
    }
}
