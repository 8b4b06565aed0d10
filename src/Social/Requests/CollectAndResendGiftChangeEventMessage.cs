/*
 * Protobuf change-event message for collecting a gift and resending it, naming it by a gift id and
 * a profile id. Field 1 wraps a ChangeEventMessage and fields 2 and 3 are optional strings.
 */
using System.ComponentModel;
using Belsavel.Core.ChangeEvents;
using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Core;

namespace Belsavel.Social.Requests
{
	[ProtoContract]
	public class CollectAndResendGiftChangeEventMessage : ProtobufMessage, IChangeEvent, ISerializableByteArray
	{
		[ProtoMember(1, IsRequired=true, Name="changeEventMessage", DataFormat = DataFormat.Default)]
        public ChangeEventMessage ChangeEventMessage { get; private set; }

        [DefaultValue(0)]
        [ProtoMember(2, IsRequired=false, DataFormat = DataFormat.Default)]
		public string giftId;
		
        [DefaultValue(0)]
        [ProtoMember(3, IsRequired=false, DataFormat = DataFormat.Default)] 
		public string profileId;
		
		/// <summary>
		/// This constructor is left empty for protobuf-net to use when deserializing, so
		/// ChangeEventMessage stays null until field 1 is read.
		/// </summary>
		public CollectAndResendGiftChangeEventMessage() { }

        public CollectAndResendGiftChangeEventMessage(string giftId, string profileId) : this()
        {
            // The property is filled here so that required field 1 has a value when the message is
            // serialized.
            ChangeEventMessage = new ChangeEventMessage();
			
			this.giftId = giftId;
			this.profileId = profileId;
        }
	}
}
