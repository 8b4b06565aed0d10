using System.Collections.Generic;

using ProtoBuf;

using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The board's walls, each with the decoration it holds.
	/// </summary>
	[System.Serializable]
	[ProtoContract]
	public class WallFeatureMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public List<WallMessage> walls = new List<WallMessage>();
	}
}
