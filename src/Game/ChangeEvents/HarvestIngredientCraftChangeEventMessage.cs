/*
 * A protobuf change event for harvesting an ingredient appliance, carrying the wrapped cell event
 * and a loot string. Loot validation, hash prefix and drop position come from the inner
 * CellChangeEventMessage; lootString is stored but not read by any member here.
 */
using ProtoBuf;
using UnityEngine;

using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.Loot;

namespace Belsavel.Game.ChangeEvents
{
    /// <summary>
    /// Represents the act of harvesting the crafted output of an ingredient-producing
    /// appliance, such as a garden. Produces change events.
    /// </summary>
    [ProtoContract]
    public class HarvestIngredientCraftChangeEventMessage : ProtobufMessage, IChangeEvent, ILootDropChangeEvent
    {
        [ProtoMember(1, IsRequired = true)]
        public CellChangeEventMessage cellChangeEventMessage = null;

        /// <summary>
        /// Optional tag 2, so it is null both when unset and when the message lacks the field.
        /// </summary>
        [ProtoMember(2, IsRequired = false)]
        public string lootString = null;

        #region Constructors
        public HarvestIngredientCraftChangeEventMessage() : base()
        {
        }

        public HarvestIngredientCraftChangeEventMessage(ulong cellId, string lootString) : this()
        {
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
            this.lootString = lootString;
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
            // The prefix is the cell event's prefix with this class name appended, which keeps it
            // distinct from other event types raised on the same cell.
            return cellChangeEventMessage.LootHashPrefix() + GetType().Name;
        }

        public Vector3 DropPosition()
        {
            return cellChangeEventMessage.DropPosition();
        }
        #endregion
    }
}
