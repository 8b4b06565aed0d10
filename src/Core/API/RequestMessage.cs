using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.API
{
	/// <summary>
	/// The envelope every API request carries as its field 1: the server method to run, its version
	/// and path, and the change events piggybacked on a blocking call. The typed request around it
	/// holds the call's own fields, so the server reads field 1 to pick the handler, then reads the
	/// whole body as that handler's message.
	/// </summary>
	[ProtoContract]
	public class RequestMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public string method;

		[ProtoMember(2)]
		public string ver;

		[ProtoMember(3)]
		public string path;

		[ProtoMember(4)]
		public SelfDescribingProtobufMessage[] changeEvents;

		/// <summary>
		/// A blocking call is one the server must apply in order with the change events: pending
		/// events ride on it, and a call-result error on it is a sync error. Set by the typed
		/// request; not sent.
		/// </summary>
		public bool IsBlockingCall { get; set; }

		/// <summary>
		/// Parameterless constructor for protobuf deserialization.
		/// </summary>
		public RequestMessage() {}

		public RequestMessage(string method)
		{
			this.method = method;
		}
	}
}
