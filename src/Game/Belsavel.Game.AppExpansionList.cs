/*
 * Defines the protobuf-serialized expansion entry for the app, which wraps the base
 * ExpansionMessage in field 1 and the prerequisite expansion ids in field 2. AppExpansionList is
 * the list type for these entries.
 */
namespace Belsavel.Game
{
    using Belsavel.CellBoard;
    using Belsavel.Core.Protobuf;
    using ProtoBuf;

    public class AppExpansionList : ExpansionList<AppExpansionMessage, AppExpansionList>
    {
    }

    [ProtoContract]
    public class AppExpansionMessage : ProtobufMessage, IExpansionMessage
    {
        [ProtoMember(1, Name="baseExpansion")]
        ExpansionMessage _baseExpansion;
        public ExpansionMessage BaseExpansion
        {
            get { return _baseExpansion; }
        }

        /// <summary>
        /// Read by HasAllRequiedExpansions, which treats null as no prerequisites.
        /// </summary>
        [ProtoMember(2)]
        public int[] requiredExpansionIds;
    }
}
