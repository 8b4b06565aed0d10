/*
 * Protobuf dictionary types for saved grocer data: grocer id to that grocer's table, which maps
 * ingredient id to its record.
 */
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game
{    
    [System.Serializable]
    [ProtoContractTemplate(false)]
    public class UserGrocerDictionaryMessage : ProtobufDictionary<int, UserGrocerMessage>
    { }

    [System.Serializable]
    [ProtoContractTemplate(false)]
    public class UserGrocerMessage : ProtobufDictionary<int, UserGrocerItemMessage>
    {    }

}
