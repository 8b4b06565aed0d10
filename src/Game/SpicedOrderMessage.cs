using ProtoBuf;

using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	/// <summary>
	/// A batch of servings on a counter, made with one spice (0 for none).
	/// </summary>
	[System.Serializable]
	[ProtoContract]
	public class SpicedOrderMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public int spiceId;

		[ProtoMember(2)]
		public int quantity;

		public SpicedOrderMessage()
		{
		}

		public SpicedOrderMessage(int spiceId, int quantity) : this()
		{
			this.spiceId = spiceId;
			this.quantity = quantity;
		}
	}
}
