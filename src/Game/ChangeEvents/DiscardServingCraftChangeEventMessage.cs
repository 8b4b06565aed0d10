/*
 * A protobuf change event recording that the servings queued on a counter cell were thrown away.
 * It carries only the wrapped cell event, and every IChangeEvent and loot-drop member forwards to
 * that inner CellChangeEventMessage.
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
    public class DiscardServingCraftChangeEventMessage : ProtobufMessage, IChangeEvent, ILootDropChangeEvent
    {
        /// <summary>
        /// Null until the cellId constructor sets it; the parameterless constructor leaves it null
        /// for deserialization.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public CellChangeEventMessage cellChangeEventMessage = null;

        #region Constructors
        public DiscardServingCraftChangeEventMessage() : base()
        {
        }

        public DiscardServingCraftChangeEventMessage(ulong cellId) : this()
        {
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
            // Appending the class name gives different event types on the same cell different loot
            // hash prefixes.
            return cellChangeEventMessage.LootHashPrefix() + GetType().Name;
        }

        public Vector3 DropPosition()
        {
            return cellChangeEventMessage.DropPosition();
        }
        #endregion
    }
}
