using ProtoBuf;
using UnityEngine;

using Belsavel.Core;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// One cell of the board as the server stores it: which item stands where, and the item's
	/// construction and crafting state. Positions are whole slots in the board's model space, which
	/// is also the server's space, and the rotation is whole degrees about Y.
	/// </summary>
	[System.Serializable]
	[ProtoContract]
	public class CellMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		public ulong cellId;

		[ProtoMember(2)]
		public int itemId;

		[ProtoMember(3, Name = @"x")]
		[SerializeField]
		private int _x;

		[ProtoMember(4, Name = @"z")]
		[SerializeField]
		private int _z;

		[ProtoMember(5, Name = @"rotation")]
		[SerializeField]
		private int _rotation;

		/// <summary>
		/// The craft running on the cell; 0 when none.
		/// </summary>
		[ProtoMember(6)]
		public int craftId;

		/// <summary>
		/// In TimeUtils.Now seconds. While a craft runs it is the craft's start; while the cell is
		/// being built it is the time the building completes.
		/// </summary>
		[ProtoMember(7)]
		public long startTime;

		/// <summary>
		/// The item the cell holds besides its own, such as a craft's product or a counter's food;
		/// 0 when none.
		/// </summary>
		[ProtoMember(8)]
		public int secondaryItemId;

		/// <summary>
		/// Set when the running craft was sped up.
		/// </summary>
		[ProtoMember(9, Name = @"isFertilized")]
		public bool IsFertilized { get; set; }

		/// <summary>
		/// Set while the cell waits to be constructed (its parts gathered and the repair paid).
		/// </summary>
		[ProtoMember(10, Name = @"isConstructable")]
		public bool IsConstructable { get; set; }

		public int ServerX { get { return _x; } }

		public int ServerZ { get { return _z; } }

		/// <summary>
		/// The slot in model space; y is always 0. Setting rounds x and z to whole slots.
		/// </summary>
		public Vector3 Position
		{
			get { return new Vector3(_x, 0, _z); }
			set
			{
				Vector3 serverPosition = value.ClientToServerVector();
				_x = Mathf.RoundToInt(serverPosition.x);
				_z = Mathf.RoundToInt(serverPosition.z);
			}
		}

		/// <summary>
		/// The rotation about Y. Setting keeps the Y angle in whole degrees.
		/// </summary>
		public Quaternion Rotation
		{
			get { return Quaternion.Euler(0, _rotation, 0); }
			set { _rotation = value.ClientToServerRotation(); }
		}

		public bool IsUnderConstruction()
		{
			return IsConstructable;
		}

		/// <summary>
		/// Constructed, with the building time not yet over.
		/// </summary>
		public bool IsBeingBuilt()
		{
			return !IsConstructable && startTime > TimeUtils.Now;
		}

		/// <summary>
		/// Neither waiting for construction nor being built, so the cell can be used.
		/// </summary>
		public bool IsReady()
		{
			return !IsUnderConstruction() && !IsBeingBuilt();
		}
	}
}
