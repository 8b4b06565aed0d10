using ProtoBuf;
using UnityEngine;

using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
	/// <summary>
	/// Takes an item out of the user's storage and places it on a new cell, the counterpart of
	/// StoreCellChangeEventMessage; shaped as AddCellChangeEventMessage, a placement that costs
	/// nothing. Version and loot checks come from the wrapped CellChangeEventMessage.
	/// </summary>
	[ProtoContract]
	public class UnstoreCellChangeEventMessage : ProtobufMessage, IChangeEvent, Belsavel.Loot.ILootDropChangeEvent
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

		public UnstoreCellChangeEventMessage() { }

		public UnstoreCellChangeEventMessage(ulong cellId, int x, int z, int rotation, int itemId) : this()
		{
			cellChangeEventMessage = new CellChangeEventMessage(cellId);
			targetX = x;
			targetZ = z;
			targetRotation = rotation;
			this.itemId = itemId;
		}

		#region IChangeEvent implementation
		public ChangeEventMessage ChangeEventMessage
		{
			get { return cellChangeEventMessage.ChangeEventMessage; }
		}

		public bool IsValid(Belsavel.Loot.ItemLootMessage itemLoot)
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
