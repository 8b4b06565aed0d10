/*
 * Defines four protobuf-serialized change events that a grocer cell sends: building it, buying an
 * ingredient, paying favor points for an instant restock, and unlocking an ingredient. Each event
 * wraps a required CellChangeEventMessage as field 1 and adds its own ingredient or cost fields
 * after it. Each class forwards ChangeEventMessage, IsValid and DropPosition unchanged to the
 * wrapped cell message. LootHashPrefix adds the event's runtime class name to the cell's prefix,
 * so two kinds of event on the same cell yield different loot prefixes.
 */
using UnityEngine;
using ProtoBuf;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.CellBoard;
using Belsavel.Loot;


namespace Belsavel.Game.ChangeEvents
{
    /// <summary>
    /// Carries only the cell id. The cell message supplies the shared change-event header, loot
    /// validation and drop position.
    /// </summary>
    [ProtoContract]
    public class BuildConstructableChangeEventMessage : ProtobufMessage, IChangeEvent, ILootDropChangeEvent
    {
        // Message to tell tell the server to initiate the building process of a item to be build
        // Like a grocer
        
        [ProtoMember(1, IsRequired = true)]
        public CellChangeEventMessage cellChangeEventMessage;
        
        /// <summary>
        /// protobuf-net creates instances through this parameterless constructor when
        /// deserializing, then fills the tagged members.
        /// </summary>
        public BuildConstructableChangeEventMessage() {}
        
        /// <summary>
        /// Building the cell message here means ChangeEventMessage and the loot methods have a
        /// non-null target after this constructor.
        /// </summary>
        public BuildConstructableChangeEventMessage(ulong cellId) : this()
        {
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
        }
        
        /// <summary>
        /// Returns the wrapped cell message's header, so every event class shares one header
        /// layout.
        /// </summary>
        public ChangeEventMessage ChangeEventMessage {
            get {
                return cellChangeEventMessage.ChangeEventMessage;
            }
        }
        // ILootDropEvent
        public bool IsValid(ItemLootMessage itemLoot) {
            // Validation is entirely the cell message's, so the same loot item checks the same way
            // for every event class.
            return cellChangeEventMessage.IsValid(itemLoot);
        }
        public string LootHashPrefix() {
            // GetType() gives the runtime type, so a subclass would add its own name. For a cell
            // prefix P this returns P followed by "BuildConstructableChangeEventMessage".
            return cellChangeEventMessage.LootHashPrefix() + this.GetType().Name;
        }
        public Vector3 DropPosition() {
			// Loot from this event drops wherever the wrapped cell message places it.
			return cellChangeEventMessage.DropPosition();
		}
    }
    /// <summary>
    /// Sent once per ingredient bought at a grocer; quantity is whatever the caller passes.
    /// </summary>
    [ProtoContract]
    public class PurchaseIngredientChangeEventMessage : ProtobufMessage, IChangeEvent, ILootDropChangeEvent
    {
        /// <summary>
        /// Field numbers are the wire format: renumbering or reusing 1–3 breaks reading data
        /// written with the old numbers.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public CellChangeEventMessage cellChangeEventMessage;
        [ProtoMember(2)]
        public int ingredientId;
        [ProtoMember(3)]
        public int quantity;
        
        public PurchaseIngredientChangeEventMessage() {}
        
        /// <summary>
        /// The ingredient id here is the purchased GrocerItem's item id, not the grocer's own item
        /// id.
        /// </summary>
        public PurchaseIngredientChangeEventMessage(ulong cellId, int ingredientId, int quantity) : this()
        {
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
            this.ingredientId = ingredientId;
            this.quantity = quantity;
        }
        
        public ChangeEventMessage ChangeEventMessage {
            get {
                return cellChangeEventMessage.ChangeEventMessage;
            }
        }
        // ILootDropEvent
        public bool IsValid(ItemLootMessage itemLoot) {
            return cellChangeEventMessage.IsValid(itemLoot);
        }
        public string LootHashPrefix() {
            return cellChangeEventMessage.LootHashPrefix() + this.GetType().Name;
        }
        public Vector3 DropPosition() {
            return cellChangeEventMessage.DropPosition();
        }
    }
    
    /// <summary>
    /// Records paying favor points to refill an emptied ingredient at once.
    /// </summary>
    [ProtoContract]
    public class PurchaseIngredientSpeedUpChangeEventMessage : ProtobufMessage, IChangeEvent, ILootDropChangeEvent
    {
        [ProtoMember(1, IsRequired = true)]
        public CellChangeEventMessage cellChangeEventMessage;
        [ProtoMember(2)]
        public int ingredientId;
        /// <summary>
        /// favorCost is the amount the client computed and spent. It travels with the event rather
        /// than being recomputed from it.
        /// </summary>
        [ProtoMember(3)]
        public int favorCost;
        
        public PurchaseIngredientSpeedUpChangeEventMessage() {}
        
        /// <summary>
        /// Stores cost and ingredient as given; no range check is made here.
        /// </summary>
        public PurchaseIngredientSpeedUpChangeEventMessage(ulong cellId, int ingredientId, int favorCost) : this()
        {
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
            this.ingredientId = ingredientId;
            this.favorCost = favorCost;
        }
        
        public ChangeEventMessage ChangeEventMessage {
            get {
                return cellChangeEventMessage.ChangeEventMessage;
            }
        }
        // ILootDropEvent
        public bool IsValid(ItemLootMessage itemLoot) {
            return cellChangeEventMessage.IsValid(itemLoot);
        }
        public string LootHashPrefix() {
            return cellChangeEventMessage.LootHashPrefix() + this.GetType().Name;
        }
        public Vector3 DropPosition() {
            return cellChangeEventMessage.DropPosition();
        }
    }
    
    /// <summary>
    /// Records unlocking an ingredient. The cash, favor and food amounts spent are not part of this
    /// message.
    /// </summary>
    [ProtoContract]
    public class UnlockIngredientChangeEventMessage : ProtobufMessage, IChangeEvent, ILootDropChangeEvent
    {
        [ProtoMember(1, IsRequired = true)]
        public CellChangeEventMessage cellChangeEventMessage;
        [ProtoMember(2)]
        public int ingredientId;
        
        public UnlockIngredientChangeEventMessage() {}
        
        /// <summary>
        /// Only the cell and ingredient ids are recorded; the unlock costs are left out.
        /// </summary>
        public UnlockIngredientChangeEventMessage(ulong cellId, int ingredientId) : this()
        {
            cellChangeEventMessage = new CellChangeEventMessage(cellId);
            this.ingredientId = ingredientId;
        }
        
        public ChangeEventMessage ChangeEventMessage {
            get {
                return cellChangeEventMessage.ChangeEventMessage;
            }
        }
        // ILootDropEvent
        public bool IsValid(ItemLootMessage itemLoot) {
            return cellChangeEventMessage.IsValid(itemLoot);
        }
        public string LootHashPrefix() {
            return cellChangeEventMessage.LootHashPrefix() + this.GetType().Name;
        }
        public Vector3 DropPosition() {
            return cellChangeEventMessage.DropPosition();
        }
    }
    
}
