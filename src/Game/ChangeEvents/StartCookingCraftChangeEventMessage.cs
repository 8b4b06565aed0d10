/*
 * Records that cooking of a given craft has started on a board cell, as a serializable change
 * event that can also trigger loot drops. The change event data, loot validity and drop position
 * all come from the embedded cell change event. This class only adds the craft id and extends the
 * loot hash prefix with its own type name.
 */
using UnityEngine;

using Belsavel.Core.Protobuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.CellBoard;
using Belsavel.Loot;
using ProtoBuf;

namespace Belsavel.Game.ChangeEvents {
  [ProtoContract]
  public class StartCookingCraftChangeEventMessage : ProtobufMessage, IChangeEvent, ILootDropChangeEvent {
    [ProtoMember(1, IsRequired=true)]
    public CellChangeEventMessage
      cellChangeEventMessage;

    [ProtoMember(2)]
    public int
      craftId;

    public StartCookingCraftChangeEventMessage() {}

    /// <summary>
    /// Chains to the parameterless constructor, then wraps the cell id in a cell change event.
    /// </summary>
    public StartCookingCraftChangeEventMessage(int craftId, ulong cellId) : this() {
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
    public bool IsValid(Belsavel.Loot.ItemLootMessage itemLoot) {
      return cellChangeEventMessage.IsValid( itemLoot );
    }
    public string LootHashPrefix() {
      // Appending the type name makes this event's prefix differ from the prefix of the plain cell
      // change event on the same cell.
      return cellChangeEventMessage.LootHashPrefix() + this.GetType().Name;
    }
    public Vector3 DropPosition() {
      return cellChangeEventMessage.DropPosition();
    }
    #endregion
  }
}
