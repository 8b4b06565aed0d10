using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.API
{
	/// <summary>
	/// What the server asks of the client along with its answer: clearLocalData makes the game
	/// context be replaced rather than merged, and makes a sync error reload the scene.
	/// </summary>
	[ProtoContract]
	public class CallResultMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public bool clearLocalData;
	}
}
