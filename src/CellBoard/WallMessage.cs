using ProtoBuf;

using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// One wall segment of the board: its wall item, the slot it stands at (server x and z, whole
	/// slots), the edge it runs along, and the decoration hung on it (0 for none). The server names
	/// a decoration by its wall's slot and orientation.
	/// </summary>
	[System.Serializable]
	[ProtoContract]
	public class WallMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public int itemId;

		[ProtoMember(2)]
		public int x;

		[ProtoMember(3)]
		public int z;

		[ProtoMember(4)]
		public WallOrientation orientation;

		[ProtoMember(5)]
		public int decoItemId;

		public WallMessage() { }

		public WallMessage(int itemId, int x, int z, WallOrientation orientation)
		{
			this.itemId = itemId;
			this.x = x;
			this.z = z;
			this.orientation = orientation;
		}
	}
}
