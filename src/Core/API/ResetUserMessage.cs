using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.API
{
	/// <summary>
	/// The debug "resetUser" call: asks the server to start the user over.
	/// </summary>
	[ProtoContract]
	public class ResetUserMessage : ProtobufMessage, IAPIRequest
	{
		[ProtoMember(1, Name = "requestMessage", IsRequired = true)]
		public RequestMessage RequestMessage { get; set; }

		public ResetUserMessage()
		{
			RequestMessage = new RequestMessage("resetUser");
		}
	}
}
