/*
 * Wraps a CellChangeEventMessage for one cell and forwards the change-event and loot-drop members
 * to it, so the wrapped message supplies the event data, loot checks and drop position.
 */
using UnityEngine;

using Belsavel.Core.Protobuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Loot;
using ProtoBuf;

namespace Belsavel.Crafting {
  /// <summary>
  /// Tells the server that a running craft on a cell was sped up; the generic twin of
  /// FertilizeCookingCraftChangeEventMessage (it carries no cost).
  /// </summary>
  [ProtoContract]
  public class FertilizeCraftChangeEventMessage : ProtobufMessage, IChangeEvent, ILootDropChangeEvent {
    /// <summary>
    /// Every member below dereferences this field, so it must be set before use; the parameterless
    /// constructor leaves it null.
    /// </summary>
    [ProtoMember(1, IsRequired=true)]
    public CellChangeEventMessage cellChangeEventMessage;

    public FertilizeCraftChangeEventMessage() {}

    public FertilizeCraftChangeEventMessage(ulong cellId) : this() {
      cellChangeEventMessage = new CellChangeEventMessage(cellId);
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
      // Appending the class name keeps this event's loot hash prefix apart from the bare cell
      // prefix of the same cell.
      return cellChangeEventMessage.LootHashPrefix() + GetType().Name;
    }

    public Vector3 DropPosition() {
      return cellChangeEventMessage.DropPosition();
    }
    #endregion
  }
}
