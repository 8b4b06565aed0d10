/*
 * Protobuf contract for one package: its bundle names, name, priority and minimum level. The
 * member numbers identify each field in serialized data; the parameterless constructor serves
 * deserialization and the other fills every field.
 */
using ProtoBuf;
using Belsavel.Core.Protobuf;
using System.Collections.Generic;

namespace Belsavel.Core 
{
    [ProtoBuf.ProtoContract]
    public class PackageMessage : ProtobufMessage 
    {
        [ProtoBuf.ProtoMember(1)]
        public List<string> bundles;

        [ProtoBuf.ProtoMember(2)]
        public string name;

        [ProtoBuf.ProtoMember(3)]
        public int priority;
        
        [ProtoBuf.ProtoMember(4)]
        public int minLevel;
        
        public PackageMessage() {}
        
        public PackageMessage(List<string> bundles, string name, int priority, int minLevel) 
        {
            this.bundles = bundles;
            this.name = name;
            this.priority = priority;
            this.minLevel = minLevel;
        }
    }
}
