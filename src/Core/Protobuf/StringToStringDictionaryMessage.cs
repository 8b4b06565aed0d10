/*
 * String-to-string dictionary message registered for protobuf by its template attribute; all
 * behavior is inherited.
 */
using System;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.Protobuf
{
    [Serializable]
    [ProtoContractTemplate]
    public class StringToStringDictionaryMessage : ProtobufDictionary<string, string>
    {
        public StringToStringDictionaryMessage() : base() { }
    }
}
