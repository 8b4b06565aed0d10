using ProtoBuf;

using Belsavel.Core.Protobuf;

namespace Belsavel.Items
{
	/// <summary>
	/// The storage part of a storage building's item: how many items it holds (0 or less holds
	/// without limit).
	/// </summary>
	[System.Serializable]
	[ProtoContract]
	public class StorageItemMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public int capacity;
	}
}
