using ProtoBuf;

using Belsavel.Core.Protobuf;

namespace Belsavel.Market
{
    /// <summary>
    /// One slot (tab) of the shop: its name, its icon, and the item categories it shows.
    /// </summary>
    [System.Serializable]
    [ProtoContract]
    public class CategorySlotMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public string name;

        /// <summary>
        /// The icon's file name, with its extension ("icon.png"); the selected icon is
        /// "icon_selected.png".
        /// </summary>
        [ProtoMember(2)]
        public string image;

        /// <summary>
        /// The item categories (CellBoardItemMessage.category) the slot lists.
        /// </summary>
        [ProtoMember(3)]
        public int[] category;
    }
}
