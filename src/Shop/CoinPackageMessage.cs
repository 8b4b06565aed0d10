/*
 * Protobuf-serializable data types for coin packages: a dictionary from int to object that holds
 * them, and a message carrying item id, name and favor cost under protobuf field numbers 1 to 3.
 */
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using ProtoBuf;
using UnityEngine;

namespace Belsavel.Shop
{
    [ProtoContractTemplate(true)]
    [System.Serializable]
    public class CoinPackageDictionaryMessage : ProtobufDictionary<int, object>
    {
    }
    
    [ProtoContract]
    [System.Serializable]
    public class CoinPackageMessage : ProtobufMessage
    {
        /// <summary>
        /// The field numbers are part of the wire format, so changing them breaks reading of data
        /// written with the old numbers.
        /// </summary>
        [ProtoMemberAttribute(1, Name = "itemId")]
        [SerializeField]
        int _itemId;

        [ProtoMemberAttribute(2, Name = "name")]
        [SerializeField]
        string _name;

        [ProtoMemberAttribute(3, Name = "favorCost")]
        [SerializeField]
        int _favorCost;

        public int ItemId
        {
            get { return _itemId; }
        }

        public string Name
        {
            get { return _name; }
        }

        public int FavorCost
        {
            get { return _favorCost; }
        }
    }
}
