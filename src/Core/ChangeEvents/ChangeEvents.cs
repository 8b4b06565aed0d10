/*
 * Protobuf message classes for the change events the client queues and sends. Member 1 of each is
 * either the shared ChangeEventMessage itself or a nested message that holds it, and the
 * ChangeEventMessage property reaches it, so a version stamped by the queue lands inside that
 * nested message. The cell-based types that are loot drop events pass validation, drop position
 * and loot hash prefix on to their nested CellChangeEventMessage, adding their own type name to
 * the prefix.
 */
using ProtoBuf;
using UnityEngine;

using Belsavel.Core.API;
using Belsavel.Core.Protobuf;


namespace Belsavel.Core.ChangeEvents {
	/// <summary>
	/// An item placed at a target position and rotation, tied to a cell through the nested cell
	/// message that also carries the version.
	/// </summary>
	[ProtoContract]
	public class AddCellChangeEventMessage : ProtobufMessage, IChangeEvent, Belsavel.Loot.ILootDropChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage;

		[ProtoMember(2), S8ServerDefaultValue(0)]
        public int targetX;

		[ProtoMember(3), S8ServerDefaultValue(0)]
        public int targetZ;

		[ProtoMember(4), S8ServerDefaultValue(0)]
        public int targetRotation;

		[ProtoMember(5), S8ServerDefaultValue(0)]
		public int itemId;

		public AddCellChangeEventMessage(){}

        public AddCellChangeEventMessage(ulong cellId, int x, int z, int rotation, int itemId) : this()
        {
			// The nested message takes the cell id and creates the ChangeEventMessage that the
			// queue stamps; the parameterless constructor leaves it unset until member 1 is
			// deserialized.
			cellChangeEventMessage = new CellChangeEventMessage(cellId);
            this.targetX = x;
            this.targetZ = z;
            this.targetRotation = rotation;
			this.itemId = itemId;
        }

    	#region IChangeEvent implementation
    	public ChangeEventMessage ChangeEventMessage {
			get {
				// A version stamped through this property is serialized inside member 1 rather
				// than on this message.
				return cellChangeEventMessage.ChangeEventMessage;
			}
		}

		public bool IsValid(Belsavel.Loot.ItemLootMessage itemLoot)
		{
			return cellChangeEventMessage.IsValid(itemLoot);
		}

		public string LootHashPrefix()
		{
			// Adding the type name keeps the hash distinct from other cell event types with the
			// same version, time and cell.
			return cellChangeEventMessage.LootHashPrefix() + this.GetType().Name;
		}

		public Vector3 DropPosition()
		{
			return cellChangeEventMessage.DropPosition();
		}
    	#endregion
	}

    /// <summary>
    /// A wall decoration placed at grid x, z with an orientation; it has no cell id and holds
    /// ChangeEventMessage directly as member 1.
    /// </summary>
    [ProtoContract]
    public class AddWallDecoChangeEventMessage : ProtobufMessage, IChangeEvent
    {
		[ProtoMember(2), S8ServerDefaultValue(0)]
		public int x;

		[ProtoMember(3), S8ServerDefaultValue(0)]
		public int z;

		[ProtoMember(4), S8ServerDefaultValue(0)]
		public int itemId;

		[ProtoMember(5)]
		public Belsavel.CellBoard.WallOrientation orientation;

		public AddWallDecoChangeEventMessage() {
			// Created here so an event built by either constructor can be stamped at once.
			this.ChangeEventMessage = new ChangeEventMessage();
		}

        public AddWallDecoChangeEventMessage(int x, int z, int itemId, Belsavel.CellBoard.WallOrientation orientation)
            : this()
        {
            this.x = x;
            this.z = z;
            this.itemId = itemId;
            this.orientation = orientation;
        }

    	[ProtoMember(1, IsRequired = true)]
    	public ChangeEventMessage ChangeEventMessage
    	{
    		get;
    		set;
    	}
    }

	/// <summary>
	/// Wraps a purchase as member 1 under the name buyItemChangeEventMessage and takes its version
	/// from it; the parameterless constructor leaves it null.
	/// </summary>
	[ProtoContract]
	public class BuyAndStoreItemChangeEventMessage : ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, Name="buyItemChangeEventMessage" , IsRequired = true)]
		public BuyItemChangeEventMessage BuyItemChangeEventMessage { get; private set; }

		public BuyAndStoreItemChangeEventMessage() {}
		
		public BuyAndStoreItemChangeEventMessage (int itemId) : this()
		{
			this.BuyItemChangeEventMessage = new BuyItemChangeEventMessage(itemId);
		}
		
		/// <summary>
		/// Same as the item-only form but passes a quantity; the item-only form leaves the quantity
		/// to BuyItemChangeEventMessage.
		/// </summary>
		public BuyAndStoreItemChangeEventMessage (int itemId, int quantity) : this ()
		{
			this.BuyItemChangeEventMessage = new BuyItemChangeEventMessage(itemId, quantity);
		}
		
		#region IChangeEvent implementation

		public ChangeEventMessage ChangeEventMessage {
			get {
				return this.BuyItemChangeEventMessage.ChangeEventMessage;
			}
		}
		#endregion
	}

	/// <summary>
	/// The shared part of cell events: ChangeEventMessage as member 1 and the cell id as member 2.
	/// Only the cellId constructor creates ChangeEventMessage, and its private setter keeps other
	/// code from replacing it.
	/// </summary>
	[ProtoContract]
	public class CellChangeEventMessage : ProtobufMessage, IChangeEvent, Belsavel.Loot.ILootDropChangeEvent
    {
		[ProtoMember(2)]
        public ulong cellId;
        
        public CellChangeEventMessage() {}

        public CellChangeEventMessage (ulong cellId) : this()
        {
			this.ChangeEventMessage = new ChangeEventMessage();
			this.cellId = cellId;
        }
        
        #region IChangeEvent implementation
        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage {
			get;
			private set;
		}

		public bool IsValid(Belsavel.Loot.ItemLootMessage itemLoot) {
			// Loot fits only a cell that CellRegistry still knows and that holds the loot's item
			// id.
			var cell = Belsavel.CellBoard.CellRegistry.Instance.GetCellById(cellId);
			if (cell == null)
			{
				return false;
			}
			if (cell.ItemId != itemLoot.itemId)
			{
				return false;
			}
			// Loot with a secondaryItemId above zero is rejected on both paths, so only loot
			// without a secondary item reaches true.
			if (itemLoot.secondaryItemId > 0)
			{
				// Is this a house with and residents? If it is a continuous reward, don't add change events to it
				if (cell.CellInfo.BaseCell.secondaryItemId > 0 && itemLoot.secondaryItemId != cell.CellInfo.BaseCell.secondaryItemId)
				{
					return false;
				}

				return false;
            }

            return true;
        }

		public string LootHashPrefix()
		{
			// Version, time and cell id are joined without separators: version 12, time 300 and
			// cell 7 give "123007", and a move event then adds "MoveCellChangeEventMessage".
			return this.ChangeEventMessage.version.ToString() + this.ChangeEventMessage.time.ToString() + cellId.ToString();
		}

		public Vector3 DropPosition()
		{
			// Loot drops at the cell's world position, or at the world origin once the cell is
			// gone.
			var cell = Belsavel.CellBoard.CellRegistry.Instance.GetCellById(cellId);
			if (cell != null)
			{
				return cell.transform.position;
			}
			return Vector3.zero;
		}
        #endregion
    }

	/// <summary>
	/// Fertilizing a cell at a prorated cost; it is not a loot drop event, so only the version is
	/// taken from the nested cell message.
	/// </summary>
	[ProtoContract]
	public class FertilizeBuildingChangeEventMessage : ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage;

		[ProtoMember(2)]
		public int proratedFertilizedCost;

		public FertilizeBuildingChangeEventMessage(){}

		public FertilizeBuildingChangeEventMessage (ulong cellId, int proratedFertilizedCost) : this()
		{
			cellChangeEventMessage = new CellChangeEventMessage(cellId);
			this.proratedFertilizedCost = proratedFertilizedCost;
		}

		#region IChangeEvent implementation
		public ChangeEventMessage ChangeEventMessage
		{
			get { return cellChangeEventMessage.ChangeEventMessage; }
		}
		#endregion

	}

	/// <summary>
	/// Moves a cell to a target position and rotation; it uses DefaultValue(0), which protobuf-net
	/// treats as the default value, so zero values are left off the wire and read back as 0.
	/// </summary>
	[ProtoContract]
	public class MoveCellChangeEventMessage : ProtobufMessage, IChangeEvent, Belsavel.Loot.ILootDropChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage;

		[ProtoMember(2), System.ComponentModel.DefaultValue(0)]
        public int targetX;

		[ProtoMember(3), System.ComponentModel.DefaultValue(0)]
        public int targetZ;

		[ProtoMember(4), System.ComponentModel.DefaultValue(0)]
        public int targetRotation;

		public MoveCellChangeEventMessage() {}

        public MoveCellChangeEventMessage(ulong cellId, int x, int z) : this()
        {
			cellChangeEventMessage = new CellChangeEventMessage(cellId);
            this.targetX = x;
            this.targetZ = z;
        }

        public MoveCellChangeEventMessage(Belsavel.CellBoard.CellMessage cellMessageAfterMove)
                                          : this(cellMessageAfterMove.cellId, cellMessageAfterMove.ServerX, cellMessageAfterMove.ServerZ)
        {
            // Rotation is the y euler angle rounded to whole degrees, so 89.6 becomes 90.
            targetRotation = Mathf.RoundToInt(cellMessageAfterMove.Rotation.eulerAngles.y);
        }

		public ChangeEventMessage ChangeEventMessage {
			get {
				return cellChangeEventMessage.ChangeEventMessage;
			}
		}

		public bool IsValid(Belsavel.Loot.ItemLootMessage itemLoot)
		{
			return cellChangeEventMessage.IsValid(itemLoot);
		}

		public string LootHashPrefix()
		{
			return cellChangeEventMessage.LootHashPrefix() + this.GetType().Name;
		}

		public Vector3 DropPosition()
		{
			return cellChangeEventMessage.DropPosition();
		}
	}

    /// <summary>
    /// Moves a wall decoration, carrying both the old and new position and orientation.
    /// </summary>
    [ProtoContract]
    public class MoveWallDecoChangeEventMessage : ProtobufMessage, IChangeEvent
    {
		[ProtoMember(2), S8ServerDefaultValue(0)]
		public int x;

		[ProtoMember(3), S8ServerDefaultValue(0)]
		public int z;

		[ProtoMember(4), S8ServerDefaultValue(0)]
		public int newX;

		[ProtoMember(5), S8ServerDefaultValue(0)]
		public int newZ;

		[ProtoMember(6), S8ServerDefaultValue(0)]
		public int itemId;

		[ProtoMember(7)]
		public Belsavel.CellBoard.WallOrientation orientation;

		[ProtoMember(8)]
		public Belsavel.CellBoard.WallOrientation newOrientation;

		public MoveWallDecoChangeEventMessage() {
			this.ChangeEventMessage = new ChangeEventMessage();
		}

        public MoveWallDecoChangeEventMessage(IntVector2 point, 
                                              IntVector2 newPoint, 
                                              int itemId, 
                                              Belsavel.CellBoard.WallOrientation orientation,
                                              Belsavel.CellBoard.WallOrientation newOrientation)
           : this()
        {
            this.x = point.x;
            // IntVector2's y component is stored as the z coordinate, for both points.
            this.z = point.y;
            this.newX = newPoint.x;
            this.newZ = newPoint.y;
            this.itemId = itemId;
            this.orientation = orientation;
            this.newOrientation = newOrientation;
        }

    	[ProtoMember(1, IsRequired = true)]
    	public ChangeEventMessage ChangeEventMessage
    	{
    		get;
    		set;
    	}
    }

	/// <summary>
	/// Selling a cell; a loot drop event that passes checks and position on to the nested cell
	/// message.
	/// </summary>
	[ProtoContract]
	public class SellCellChangeEventMessage : ProtobufMessage, IChangeEvent, Belsavel.Loot.ILootDropChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage;

		public SellCellChangeEventMessage(){}

		public SellCellChangeEventMessage (ulong cellId) : this()
		{
			cellChangeEventMessage = new CellChangeEventMessage(cellId);
		}
		
		#region IChangeEvent implementation
		public ChangeEventMessage ChangeEventMessage
		{
			get
			{
				return cellChangeEventMessage.ChangeEventMessage;
			}
		}

		public bool IsValid(Belsavel.Loot.ItemLootMessage itemLoot)
		{
			return cellChangeEventMessage.IsValid(itemLoot);
		}

		public string LootHashPrefix()
		{
			return cellChangeEventMessage.LootHashPrefix() + this.GetType().Name;
		}

		public Vector3 DropPosition()
		{
			return cellChangeEventMessage.DropPosition();
		}
		#endregion
	}

    /// <summary>
    /// Selling a wall decoration identified by position, item and orientation, with its own
    /// ChangeEventMessage.
    /// </summary>
    [ProtoContract]
    public class SellWallDecoChangeEventMessage : ProtobufMessage, IChangeEvent
    {
		[ProtoMember(2), S8ServerDefaultValue(0)]
		public int x;

		[ProtoMember(3), S8ServerDefaultValue(0)]
		public int z;

		[ProtoMember(4), S8ServerDefaultValue(0)]
		public int itemId;

		[ProtoMember(5)]
		public Belsavel.CellBoard.WallOrientation orientation;

        public SellWallDecoChangeEventMessage()
        {
			this.ChangeEventMessage = new ChangeEventMessage();
        }

        public SellWallDecoChangeEventMessage(int x, int z, int itemId, Belsavel.CellBoard.WallOrientation orientation)
            : this()
        {
            this.x = x;
            this.z = z;
            this.itemId = itemId;
            this.orientation = orientation;
        }

    	[ProtoMember(1, IsRequired = true)]
    	public ChangeEventMessage ChangeEventMessage
    	{
    		get;
    		set;
    	}
    }

	/// <summary>
	/// Storing a cell; like selling, all loot behaviour comes from the nested cell message.
	/// </summary>
	[ProtoContract]
	public class StoreCellChangeEventMessage : ProtobufMessage, IChangeEvent, Belsavel.Loot.ILootDropChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage;
		
		public StoreCellChangeEventMessage() {}

		public StoreCellChangeEventMessage (ulong cellId) : this()
		{
			cellChangeEventMessage = new CellChangeEventMessage(cellId);
		}
		
		#region IChangeEvent implementation
		public ChangeEventMessage ChangeEventMessage {
			get {
				return cellChangeEventMessage.ChangeEventMessage;
			}
		}

		public bool IsValid(Belsavel.Loot.ItemLootMessage itemLoot)
		{
			return cellChangeEventMessage.IsValid(itemLoot);
		}

		public string LootHashPrefix()
		{
			return cellChangeEventMessage.LootHashPrefix() + this.GetType().Name;
		}

		public Vector3 DropPosition()
		{
			return cellChangeEventMessage.DropPosition();
		}
		#endregion
	}

    /// <summary>
    /// Storing a wall decoration; the fields match the sell message but go under a different
    /// message type.
    /// </summary>
    [ProtoContract]
    public class StoreWallDecoChangeEventMessage : ProtobufMessage, IChangeEvent
    {
		[ProtoMember(2), S8ServerDefaultValue(0)]
		public int x;

		[ProtoMember(3), S8ServerDefaultValue(0)]
		public int z;

		[ProtoMember(4), S8ServerDefaultValue(0)]
		public int itemId;

		[ProtoMember(5)]
		public Belsavel.CellBoard.WallOrientation orientation;

        public StoreWallDecoChangeEventMessage()
        {
			this.ChangeEventMessage = new ChangeEventMessage();
        }

        public StoreWallDecoChangeEventMessage(int x, int z, int itemId, Belsavel.CellBoard.WallOrientation orientation)
            : this()
        {
            this.x = x;
            this.z = z;
            this.itemId = itemId;
            this.orientation = orientation;
        }

    	[ProtoMember(1, IsRequired = true)]
    	public ChangeEventMessage ChangeEventMessage
    	{
    		get;
    		set;
    	}
    }
}
