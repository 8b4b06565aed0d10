using System.Collections.Generic;

using ProtoBuf;

using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The "Board" game-context model: the player's restaurant as the server keeps it. Cells are
	/// the game's cell messages (each an ICellMessage), kept as objects that name their type, so
	/// the framework's SharedBoard and the game's board read the one message.
	/// </summary>
	[System.Serializable]
	[ProtoContract]
	public class BoardMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public string description;

		/// <summary>
		/// Where the board lies in the world.
		/// </summary>
		[ProtoMember(2)]
		public int x;

		[ProtoMember(3)]
		public int z;

		[ProtoMember(4, DynamicType = true)]
		public List<object> cells = new List<object>();

		[ProtoMember(5)]
		public UserItemDictionaryMessage userItems = new UserItemDictionaryMessage();

		/// <summary>
		/// The items the user has bought for the board, one entry per purchase.
		/// </summary>
		[ProtoMember(6)]
		public List<int> purchasedItems = new List<int>();

		[ProtoMember(7)]
		public GroundFeatureMessage ground = new GroundFeatureMessage();

		[ProtoMember(8)]
		public WallFeatureMessage walls = new WallFeatureMessage();

		/// <summary>
		/// The expansions the user has started, by expansion id.
		/// </summary>
		[ProtoMember(9)]
		public UserExpansionDictionaryMessage userExpansions = new UserExpansionDictionaryMessage();
	}
}
