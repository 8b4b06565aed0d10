using ProtoBuf;

using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard.ChangeEvents
{
	/// <summary>
	/// Puts up a wall item on the wall segment at (x, z) along orientation: bought with its price,
	/// or taken out of storage when fromStorage is set. The wall it replaces is gone; its
	/// decoration stays.
	/// </summary>
	[ProtoContract]
	public class SwitchWallChangeEventMessage : ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public ChangeEventMessage ChangeEventMessage { get; set; }

		[ProtoMember(2), S8ServerDefaultValue(0)]
		public int x;

		[ProtoMember(3), S8ServerDefaultValue(0)]
		public int z;

		[ProtoMember(4)]
		public WallOrientation orientation;

		[ProtoMember(5), S8ServerDefaultValue(0)]
		public int itemId;

		[ProtoMember(6)]
		public bool fromStorage;

		public SwitchWallChangeEventMessage()
		{
			ChangeEventMessage = new ChangeEventMessage();
		}

		public SwitchWallChangeEventMessage(int x, int z, WallOrientation orientation, int itemId, bool fromStorage) : this()
		{
			this.x = x;
			this.z = z;
			this.orientation = orientation;
			this.itemId = itemId;
			this.fromStorage = fromStorage;
		}
	}
}
