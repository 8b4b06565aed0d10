using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.API
{
	/// <summary>
	/// Why a request failed: either the server answered with an error for the call (sent in the
	/// response), or the server could not be reached or answered unreadably (made by StormAPI, with
	/// the HTTP status code, 0 when there was no answer).
	/// </summary>
	[ProtoContract]
	public class ErrorMessage : ProtobufMessage
	{
		/// <summary>
		/// CallResultError comes first so that an error sent by the server without a type reads as
		/// a call-result error.
		/// </summary>
		public enum ErrorType
		{
			CallResultError,
			ConnectionError
		}

		[ProtoMember(1)]
		public int code;

		[ProtoMember(2)]
		public string message;

		[ProtoMember(3)]
		public ErrorType errorType;
	}
}
