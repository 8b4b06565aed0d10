using ProtoBuf;
using UnityEngine;

using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// A block of floor the restaurant has or can grow by: where it lies on the board (whole slots
	/// in the board's model space, which is the server's space) and how long it takes to build.
	/// The starting room is an expansion too.
	/// </summary>
	[System.Serializable]
	[ProtoContract]
	public class ExpansionMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public int expansionId;

		[ProtoMember(2, Name = @"x")]
		[SerializeField]
		private int _x;

		[ProtoMember(3, Name = @"z")]
		[SerializeField]
		private int _z;

		[ProtoMember(4, Name = @"width")]
		[SerializeField]
		private int _width;

		[ProtoMember(5, Name = @"height")]
		[SerializeField]
		private int _height;

		/// <summary>
		/// Seconds the expansion takes to build once started.
		/// </summary>
		[ProtoMember(6)]
		public int maturity;

		/// <summary>
		/// Gems that skip the whole building time; less is owed as the time runs down.
		/// </summary>
		[ProtoMember(7)]
		public int fertilizeCost;

		/// <summary>
		/// The key the user's unlocked list keeps for the expansion (an unlock reward adds it).
		/// </summary>
		public string ExpansionKey
		{
			get { return "expansion" + expansionId; }
		}

		public int ServerX { get { return _x; } }

		public int ServerZ { get { return _z; } }

		/// <summary>
		/// The slots it covers: x and y of the rect are the board's x and z.
		/// </summary>
		public Rect BoundingRect
		{
			get { return new Rect(_x, _z, _width, _height); }
		}
	}
}
