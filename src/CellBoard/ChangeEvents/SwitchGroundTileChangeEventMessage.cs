using ProtoBuf;

using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard.ChangeEvents
{
	/// <summary>
	/// Lays a floor tile over an expansion's floor block: bought with its price, or taken out of
	/// storage when fromStorage is set. The tile it replaces is gone.
	/// </summary>
	[ProtoContract]
	public class SwitchGroundTileChangeEventMessage : ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage { get; set; }

		[ProtoMember(2), S8ServerDefaultValue(0)]
		public int expansionId;

		[ProtoMember(3), S8ServerDefaultValue(0)]
		public int tileId;

		[ProtoMember(4)]
		public bool fromStorage;

		public SwitchGroundTileChangeEventMessage()
		{
			ChangeEventMessage = new ChangeEventMessage();
		}

		public SwitchGroundTileChangeEventMessage(int expansionId, int tileId, bool fromStorage) : this()
		{
			this.expansionId = expansionId;
			this.tileId = tileId;
			this.fromStorage = fromStorage;
		}
	}
}
