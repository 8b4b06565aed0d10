/*
 * Int-to-int dictionary message that protobuf setup registers through its template attribute. The
 * copy constructors give the new message its own dictionary with the same entries.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.Protobuf
{
    [Serializable]
    [ProtoContractTemplate]
    public class IntToIntDictionaryMessage : ProtobufDictionary<int, int>
    {
        public IntToIntDictionaryMessage() : base() { }

        public IntToIntDictionaryMessage(IntToIntDictionaryMessage other)
        {
            this.data = new Dictionary<int, int>(other.data);
        }

        public IntToIntDictionaryMessage(Dictionary<int, int> other)
        {
            this.data = new Dictionary<int, int>(other);
        }
    }
}
