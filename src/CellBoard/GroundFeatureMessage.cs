using System.Collections.Generic;

using ProtoBuf;

using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The board's floor: one block per built expansion.
	/// </summary>
	[System.Serializable]
	[ProtoContract]
	public class GroundFeatureMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public List<GroundBlockMessage> groundBlocks = new List<GroundBlockMessage>();
	}
}
