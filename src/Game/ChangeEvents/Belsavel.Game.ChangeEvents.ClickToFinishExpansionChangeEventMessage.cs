/*
 * Defines a protobuf change event recording that the player tapped to finish an expansion. Field 1
 * wraps a ChangeEventMessage and field 2 holds the expansion id.
 */
namespace Belsavel.Game.ChangeEvents
{
    using ProtoBuf;
    using Belsavel.Core;
    using Belsavel.Core.ChangeEvents;
    using Belsavel.Core.Protobuf;

    [ProtoContract]
    public class ClickToFinishExpansionChangeEventMessage : ProtobufMessage, IChangeEvent, ISerializableByteArray
    {
        /// <summary>
        /// Leaves ChangeEventMessage null; protobuf-net uses this parameterless constructor when
        /// deserializing.
        /// </summary>
        public ClickToFinishExpansionChangeEventMessage() : base()
        {
        }

        public ClickToFinishExpansionChangeEventMessage(int expansionId) : this()
        {
            // A fresh inner message is created with default fields; unlike the add-expansion
            // event, no time is set.
            ChangeEventMessage = new ChangeEventMessage();
            this.expansionId = expansionId;
        }

        [ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
        public ChangeEventMessage ChangeEventMessage { get; private set; }

        [ProtoMember(2)]
        public int expansionId;
    }
}
