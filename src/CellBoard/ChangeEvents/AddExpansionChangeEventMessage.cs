using ProtoBuf;

using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard.ChangeEvents
{
	/// <summary>
	/// Starts building an expansion; the event's time is when it started. fertilize is set when
	/// the building time is skipped with gems.
	/// </summary>
	[ProtoContract]
	public class AddExpansionChangeEventMessage : ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage { get; set; }

		[ProtoMember(2), S8ServerDefaultValue(0)]
		public int expansionId;

		[ProtoMember(3)]
		public bool fertilize;

		public AddExpansionChangeEventMessage()
		{
			ChangeEventMessage = new ChangeEventMessage();
		}

		public AddExpansionChangeEventMessage(int expansionId, bool fertilize) : this()
		{
			this.expansionId = expansionId;
			this.fertilize = fertilize;
		}
	}
}
