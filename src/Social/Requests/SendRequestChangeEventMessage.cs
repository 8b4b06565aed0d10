/*
 * Protobuf change-event message for sending a request item to a user, by integer ids. Field 1
 * wraps a ChangeEventMessage and fields 2 and 3 are optional ints.
 */
using System.ComponentModel;
using Belsavel.Core.ChangeEvents;
using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Core;

namespace Belsavel.Social.Requests
{
	[ProtoContract]
	public class SendRequestChangeEventMessage : ProtobufMessage, IChangeEvent, ISerializableByteArray
	{
		[ProtoMember(1, IsRequired=true, Name="changeEventMessage", DataFormat = DataFormat.Default)]
        public ChangeEventMessage ChangeEventMessage { get; private set; }

        /// <summary>
        /// With DefaultValue 0, protobuf-net omits a zero id when writing, and a missing field
        /// reads back as 0.
        /// </summary>
        [DefaultValue(0)]
        [ProtoMember(2, IsRequired=false, DataFormat = DataFormat.Default)]
		public int toUserId;
		
        [DefaultValue(0)]
        [ProtoMember(3, IsRequired=false, DataFormat = DataFormat.Default)] 
		public int requestItemId;
		
		/// <summary>
		/// This constructor is left empty for protobuf-net to use when deserializing, so
		/// ChangeEventMessage stays null until field 1 is read.
		/// </summary>
		public SendRequestChangeEventMessage() { }

        public SendRequestChangeEventMessage(int toUserId, int requestItemId) : this()
        {
            // The property is filled here so that required field 1 is present when the message is
            // serialized.
            ChangeEventMessage = new ChangeEventMessage();
			
			this.toUserId = toUserId;
			this.requestItemId = requestItemId;
        }
	}
}
