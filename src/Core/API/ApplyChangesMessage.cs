using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.API
{
	/// <summary>
	/// The "applyChanges" call: a blocking call with no fields of its own, sent to carry the
	/// pending change events (RequestMessage.changeEvents) to the server.
	/// </summary>
	[ProtoContract]
	public class ApplyChangesMessage : ProtobufMessage, IAPIRequest
	{
		[ProtoMember(1, Name = "requestMessage", IsRequired = true)]
		public RequestMessage RequestMessage { get; set; }

		public ApplyChangesMessage()
		{
			RequestMessage = new RequestMessage("applyChanges") { IsBlockingCall = true };
		}
	}
}
