using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.API
{
	/// <summary>
	/// The server's answer to any request: the game context (whole, or as a patch), one
	/// SelfDescribingProtobufMessage per changed model (modelValues[i] for modelKeys[i]) and per
	/// patched model, the call result, and an ErrorMessage when the call failed. startTime and
	/// endTime are the local clock (Time.realtimeSinceStartup) when the request was sent and the
	/// answer read; they are set by StormAPI and not sent.
	/// </summary>
	[ProtoContract]
	public class ResponseMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public byte[] gameContext;

		[ProtoMember(2)]
		public byte[] patchGameContext;

		[ProtoMember(3)]
		public string[] modelKeys;

		[ProtoMember(4)]
		public byte[][] modelValues;

		[ProtoMember(5)]
		public string[] patchedModelKeys;

		[ProtoMember(6)]
		public byte[][] patchedModelValues;

		/// <summary>
		/// Never null, so a reply without one (or a connection error) reads as nothing asked.
		/// </summary>
		[ProtoMember(7)]
		public CallResultMessage callResult = new CallResultMessage();

		/// <summary>
		/// Null when the call succeeded.
		/// </summary>
		[ProtoMember(8)]
		public ErrorMessage ErrorMessage { get; set; }

		public float startTime;
		public float endTime;

		public bool IsConnectionError
		{
			get { return ErrorMessage != null && ErrorMessage.errorType == ErrorMessage.ErrorType.ConnectionError; }
		}
	}
}
