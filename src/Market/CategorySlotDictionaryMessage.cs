using Belsavel.Core.Protobuf;

namespace Belsavel.Market
{
    /// <summary>
    /// The shop's slots by slot index (0 is the featured slot). Values are the game's slot
    /// messages, stored as objects.
    /// </summary>
    [System.Serializable]
    [ProtoContractTemplate(true)]
    public class CategorySlotDictionaryMessage : ProtobufDictionary<int, object>
    {
    }
}
