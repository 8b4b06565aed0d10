/*
 * Sends the start of a craft on a cell as a protobuf change event. Like its harvest counterpart,
 * it hands every change-event and loot-drop query to the CellChangeEventMessage it builds from the
 * cell id, and adds only the craft id.
 */
using UnityEngine;

using Belsavel.Core.Protobuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Loot;
using ProtoBuf;

namespace Belsavel.Crafting {
  /// <summary>
  /// Tells the server that a craft started on a cell; the generic twin of
  /// StartCookingCraftChangeEventMessage.
  /// </summary>
  [ProtoContract]
  public class StartCraftChangeEventMessage : ProtobufMessage, IChangeEvent, ILootDropChangeEvent {
    [ProtoMember(1, IsRequired=true)]
    public CellChangeEventMessage cellChangeEventMessage;

    [ProtoMember(2)]
    public int craftId;

    public StartCraftChangeEventMessage() {}

    /// <summary>
    /// Takes the craft id first and the cell id second, the reverse of the cell-first order in
    /// HarvestCraftChangeEventMessage's constructor.
    /// </summary>
    public StartCraftChangeEventMessage(int craftId, ulong cellId) : this() {
      cellChangeEventMessage = new CellChangeEventMessage(cellId);
      this.craftId = craftId;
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
      return cellChangeEventMessage.LootHashPrefix() + GetType().Name;
    }

    public Vector3 DropPosition() {
      return cellChangeEventMessage.DropPosition();
    }
    #endregion
  }
}
