using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.API
{
	/// <summary>
	/// The "login" call: sends the system data version and patch id the client holds ("0" and
	/// empty when it holds none), and is answered with the game context and every model. Not a
	/// blocking call: pending change events are sent on their own afterwards.
	/// </summary>
	[ProtoContract]
	public class LoginMessage : ProtobufMessage, IAPIRequest
	{
		[ProtoMember(1, Name = "requestMessage", IsRequired = true)]
		public RequestMessage RequestMessage { get; set; }

		[ProtoMember(2)]
		public string systemDataVersion;

		[ProtoMember(3)]
		public string systemDataPatchId;

		public LoginMessage()
		{
			RequestMessage = new RequestMessage("login");
		}
	}
}
