/*
 * Protobuf message carrying shared app settings: URLs, prefab and icon asset names, feature flags
 * and numeric parameters. Each field is bound to a fixed protobuf tag through its ProtoMember
 * attribute.
 */
namespace Belsavel.Core.AppConstants
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract]
    public class SharedConstantsMessage : Belsavel.Core.Protobuf.ProtobufMessage
    {
        /// <summary>
        /// Tag numbers identify fields in serialized data. Renumbering or reusing a tag breaks
        /// reading data written with the old numbering, so a new field takes the next unused tag,
        /// 23.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public string helpUrl;
        [global::ProtoBuf.ProtoMember(2)]
        public string backgroundPrefab;
        [global::ProtoBuf.ProtoMember(3)]
        public string questRewardIconCash;
        [global::ProtoBuf.ProtoMember(4)]
        public string questRewardIconCash2;
        [global::ProtoBuf.ProtoMember(5)]
        public string questRewardIconExp;
        [global::ProtoBuf.ProtoMember(6)]
        public string questRewardIconFavor;
        [global::ProtoBuf.ProtoMember(7)]
        public string questRewardIconFood;
        [global::ProtoBuf.ProtoMember(8)]
        public string questRewardIconStars;
        [global::ProtoBuf.ProtoMember(9)]
        public string questRewardIconEnergy;
        [global::ProtoBuf.ProtoMember(10)]
        public string questRewardIconExpansion;
        [global::ProtoBuf.ProtoMember(11)]
        public bool performanceTrackingEnabled;
        [global::ProtoBuf.ProtoMember(12)]
        public string androidPublicKey;
        [global::ProtoBuf.ProtoMember(13)]
        public bool disableBugsnag;
        [global::ProtoBuf.ProtoMember(14)]
        public string androidProjectId;
        [global::ProtoBuf.ProtoMember(15)]
        public bool checkStorageCapacityForLoot;
        [global::ProtoBuf.ProtoMember(16)]
        public string interactiveRewardIconCash;
        [global::ProtoBuf.ProtoMember(17)]
        public string interactiveRewardIconCash2;
        [global::ProtoBuf.ProtoMember(18)]
        public string interactiveRewardIconExp;
        [global::ProtoBuf.ProtoMember(19)]
        public string interactiveRewardIconFavor;
        /// <summary>
        /// A nested message with no initializer, so it stays null when the tag is absent from the
        /// data.
        /// </summary>
        [global::ProtoBuf.ProtoMember(20)]
        public Belsavel.Core.Protobuf.IntToIntDictionaryMessage proratedFertilizeCostParameters;
        [global::ProtoBuf.ProtoMember(21)]
        public bool useCurvedProratedFertilizeCost;
        /// <summary>
        /// Stays 0 when the tag is absent, just as each bool field stays false.
        /// </summary>
        [global::ProtoBuf.ProtoMember(22)]
        public int timedOutLoginDelay;
    }
}
