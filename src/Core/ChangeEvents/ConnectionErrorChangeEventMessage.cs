using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
	/// <summary>
	/// Reports the connection error of an earlier start, for example "connectionError:503".
	/// </summary>
	[ProtoContract]
	public class ConnectionErrorChangeEventMessage : ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, Name = "changeEventMessage", IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage { get; private set; }

		[ProtoMember(2)]
		public string message;

		/// <summary>
		/// Leaves the header null for the deserializer.
		/// </summary>
		public ConnectionErrorChangeEventMessage() { }

		public ConnectionErrorChangeEventMessage(string message) : this()
		{
			ChangeEventMessage = new ChangeEventMessage();
			this.message = message;
		}
	}
}
