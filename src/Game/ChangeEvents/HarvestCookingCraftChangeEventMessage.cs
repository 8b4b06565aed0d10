/*
 * A protobuf change event for harvesting a cooking cell's product, carrying the wrapped cell
 * event, the product item id and the id of a second cell. All IChangeEvent and loot-drop members
 * delegate to the inner cell event, so the drop position is that of the harvested cell rather than
 * counterCellId's.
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
    public class HarvestCookingCraftChangeEventMessage : ProtobufMessage, IChangeEvent, ILootDropChangeEvent
    {
        [ProtoMember(1, IsRequired = true)]
        public CellChangeEventMessage cellChangeEventMessage = null;

        /// <summary>
        /// Tags 2 and 3 are optional, so either id reads back as 0 when it was never written.
        /// </summary>
        [ProtoMember(2, IsRequired = false)]
        public int productItemId = 0;

        [ProtoMember(3, IsRequired = false)]
        public ulong counterCellId = 0;

        #region Constructors
        public HarvestCookingCraftChangeEventMessage() : base()
        {
        }

        public HarvestCookingCraftChangeEventMessage(ulong cellId, int productItemId, ulong counterCellId) : this()
        {
            // Only the harvested cell is wrapped; counterCellId is stored as a plain id and plays
            // no part in the loot members below.
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
            this.productItemId     = productItemId;
            this.counterCellId     = counterCellId;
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
