using ProtoBuf;

using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The floor of one expansion of the board (the starting room is one too): which floor tile
	/// item covers it. The block lies where its expansion lies.
	/// </summary>
	[System.Serializable]
	[ProtoContract]
	public class GroundBlockMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public int expansionId;

		[ProtoMember(2)]
		public int tileId;

		public GroundBlockMessage() { }

		public GroundBlockMessage(int expansionId, int tileId)
		{
			this.expansionId = expansionId;
			this.tileId = tileId;
		}
	}
}
