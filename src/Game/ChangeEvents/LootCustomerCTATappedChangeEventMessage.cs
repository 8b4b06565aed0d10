/*
 * Protobuf change event carrying the tapped loot-customer item id, which loot handling uses to
 * match drops, build a hash prefix and read a drop position.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using Belsavel.Loot;

using UnityEngine;
using ProtoBuf;

namespace Belsavel.Game.ChangeEvents
{
[ProtoContract]
public class LootCustomerCTATappedChangeEventMessage : ProtobufMessage, IChangeEvent, ILootDropChangeEvent
{
    public LootCustomerCTATappedChangeEventMessage()
    {
    }

    /// <summary>
    /// Only this constructor creates a ChangeEventMessage; the parameterless one leaves it unset.
    /// </summary>
    public LootCustomerCTATappedChangeEventMessage(int lootCustomerItemId) : this()
    {
        this.lootCustomerItemId = lootCustomerItemId;
        
        ChangeEventMessage = new ChangeEventMessage();
    }

    [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
    public ChangeEventMessage ChangeEventMessage { get; private set; }

    // payload
    [ProtoMember(2)]
    public int lootCustomerItemId;
    /// <summary>
    /// Not a ProtoMember, so it is not serialized and must be set locally.
    /// </summary>
    public Vector3 dropPosition;
    #region ILootDropChangeEvent implementation

    public bool IsValid(ItemLootMessage itemLoot)
    {
        return itemLoot.itemId == lootCustomerItemId;
    }

	public string LootHashPrefix()
    {
        // Joins version, time, id and runtime type name without separators, e.g. 3, 120 and 45
        // give "312045LootCustomerCTATappedChangeEventMessage".
        return ChangeEventMessage.version.ToString() + 
            ChangeEventMessage.time.ToString() + 
            lootCustomerItemId.ToString() + 
            GetType().Name;
    }

    public Vector3 DropPosition()
    {
        return dropPosition;
    }
    #endregion
}
}
