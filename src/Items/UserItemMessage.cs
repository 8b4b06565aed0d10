using ProtoBuf;

using Belsavel.Core.Protobuf;

namespace Belsavel.Items
{
	/// <summary>
	/// How many of one item the user keeps in storage.
	/// </summary>
	[System.Serializable]
	[ProtoContract]
	public class UserItemMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public int metaItemId;

		[ProtoMember(2)]
		public int count;

		public UserItemMessage() { }

		public UserItemMessage(int metaItemId, int count)
		{
			this.metaItemId = metaItemId;
			this.count = count;
		}
	}
}
