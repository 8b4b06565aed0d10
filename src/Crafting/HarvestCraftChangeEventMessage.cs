/*
 * Sends a craft harvest as a protobuf change event. The CellChangeEventMessage built from the cell
 * id answers every IChangeEvent and ILootDropChangeEvent query. This class adds only the product
 * item id and puts its own class name on the loot hash prefix.
 */
using UnityEngine;

using Belsavel.Core.Protobuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Loot;
using ProtoBuf;

namespace Belsavel.Crafting {
  /// <summary>
  /// Tells the server that a cell's craft was harvested and which product it gave; the generic
  /// twin of HarvestCookingCraftChangeEventMessage.
  /// </summary>
  [ProtoContract]
  public class HarvestCraftChangeEventMessage : ProtobufMessage, IChangeEvent, ILootDropChangeEvent {
    [ProtoMember(1, IsRequired=true)]
    public CellChangeEventMessage cellChangeEventMessage;

    [ProtoMember(2)]
    public int productItemId;

    public HarvestCraftChangeEventMessage() {}

    public HarvestCraftChangeEventMessage(ulong cellId, int productItemId) : this() {
      cellChangeEventMessage = new CellChangeEventMessage(cellId);
      this.productItemId = productItemId;
    }

    #region IChangeEvent implementation
    public ChangeEventMessage ChangeEventMessage {
      get {
        return cellChangeEventMessage.ChangeEventMessage;
      }
    }
    #endregion

    #region ILootDropChangeEvent implementation
    public bool IsValid(ItemLootMessage itemLoot) {
      return cellChangeEventMessage.IsValid(itemLoot);
    }

    public string LootHashPrefix() {
      // The class name is appended so that this prefix differs from the one made by another event
      // type wrapping the same cell, such as StartCraftChangeEventMessage.
      return cellChangeEventMessage.LootHashPrefix() + GetType().Name;
    }

    public Vector3 DropPosition() {
      return cellChangeEventMessage.DropPosition();
    }
    #endregion
  }
}
