using Belsavel.Core.Protobuf;
using ProtoBuf;

using UnityEngine;

namespace Belsavel.Game
{        
    /// <summary>
    /// Saved restock state for one ingredient of one grocer.
    /// </summary>
    [System.Serializable]
    [ProtoContract]    
    public class UserGrocerItemMessage : ProtobufMessage
    {
        /// <summary>
        /// Parameterless constructor used when deserializing. The item id starts at 0.
        /// </summary>
        public UserGrocerItemMessage()
            : this(0)
        { }

        public UserGrocerItemMessage(int itemId)
        {
            this.ItemId = itemId;
        }

        /// <summary>
        /// Field 1 backs the ItemId property. The constructor sets it through the property.
        /// </summary>
        [SerializeField]
        [ProtoMember(1, Name = @"itemId")]
        private int _itemId;

        [ProtoMember(2)]
        public int inventoryUsed;

        /// <summary>
        /// Same time units as TimeUtils.Now. 0 means never restocked, which InventoryUsed relies
        /// on.
        /// </summary>
        [ProtoMember(3)]
        public long lastRestockTime;

        //Exclude id from being serialized
        public int ItemId
        {
            get { return _itemId; }
            private set { _itemId = value; }
        }
    }
}
