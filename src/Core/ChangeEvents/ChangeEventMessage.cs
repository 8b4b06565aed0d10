using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
	/// <summary>
	/// The header that every change event carries: its number in the user's change event sequence
	/// and the server time at which it happened.
	/// </summary>
	[ProtoContract]
	public class ChangeEventMessage : ProtobufMessage
	{
		/// <summary>
		/// Set by ChangeEventQueue.AddChangeEvent, which numbers events consecutively.
		/// </summary>
		[ProtoMember(1, IsRequired = true)]
		public uint version;

		/// <summary>
		/// Server time in whole seconds (TimeUtils.Now). Callers may set an earlier time, for example
		/// the start time of an expansion.
		/// </summary>
		[ProtoMember(2, IsRequired = true)]
		public long time;

		/// <summary>
		/// A new header is stamped with the current time. Reading a message overwrites it.
		/// </summary>
		public ChangeEventMessage()
		{
			time = TimeUtils.Now;
		}
	}
}
