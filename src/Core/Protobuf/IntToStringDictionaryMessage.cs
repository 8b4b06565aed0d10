using System;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.Protobuf
{
    [Serializable]
    [ProtoContractTemplate]
    public class IntToStringDictionaryMessage : ProtobufDictionary<int, string>
    {
        /// <summary>
        /// Int-to-string dictionary message registered for protobuf by its template attribute; all
        /// behavior is inherited.
        /// </summary>
        public IntToStringDictionaryMessage() : base() { }
    }
}
