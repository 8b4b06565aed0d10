using ProtoBuf;

using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
	/// <summary>
	/// Turns a cell's item into the item it upgrades into (its parts already used). Version comes
	/// from the wrapped CellChangeEventMessage.
	/// </summary>
	[ProtoContract]
	public class UpgradeCellChangeEventMessage : ProtobufMessage, IChangeEvent
	{
		[ProtoMember(1, IsRequired = true)]
		public CellChangeEventMessage cellChangeEventMessage;

		/// <summary>
		/// The item the cell holds after the upgrade.
		/// </summary>
		[ProtoMember(2), S8ServerDefaultValue(0)]
		public int itemId;

		public UpgradeCellChangeEventMessage() { }

		public UpgradeCellChangeEventMessage(ulong cellId, int upgradedItemId) : this()
		{
			cellChangeEventMessage = new CellChangeEventMessage(cellId);
			itemId = upgradedItemId;
		}

		public ChangeEventMessage ChangeEventMessage
		{
			get { return cellChangeEventMessage.ChangeEventMessage; }
		}
	}
}
