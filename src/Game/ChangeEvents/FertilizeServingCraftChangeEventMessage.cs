/*
 * A protobuf change event for fertilizing the servings on a counter cell, built by
 * CounterCellBehaviour.Fertilize with the favor-point cost just computed. Identity, loot
 * validation and drop position all delegate to the wrapped CellChangeEventMessage.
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
    public class FertilizeServingCraftChangeEventMessage : ProtobufMessage, IChangeEvent, ILootDropChangeEvent
    {
        [ProtoMember(1, IsRequired = true)]
        public CellChangeEventMessage cellChangeEventMessage = null;

        /// <summary>
        /// Optional tag 2; reads back as 0 when absent.
        /// </summary>
        [ProtoMember(2, IsRequired = false)]
        public int cost = 0;

        #region Constructors
        public FertilizeServingCraftChangeEventMessage() : base()
        {
        }

        /// <summary>
        /// Cost comes first and cellId second, unlike FertilizeCookingCraftChangeEventMessage, so
        /// swapped arguments still compile and silently mix up the values.
        /// </summary>
        public FertilizeServingCraftChangeEventMessage (int cost, ulong cellId) : this()
        {
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
            this.cost              = cost;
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
            return cellChangeEventMessage.LootHashPrefix() + GetType().Name;
        }

        public Vector3 DropPosition()
        {
            return cellChangeEventMessage.DropPosition();
        }
        #endregion
    }
}
