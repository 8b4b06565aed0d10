using System.Collections.Generic;

using ProtoBuf;
using UnityEngine;

using Belsavel.CellBoard;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	/// <summary>
	/// The game's cell message: the framework's cell fields plus a counter's spiced batches and a
	/// building's wait for the finishing tap. A new message already holds an empty base cell.
	/// </summary>
	[System.Serializable]
	[ProtoContract]
	public class AppCellMessage : ProtobufMessage, ICellMessage
	{
		[ProtoMember(1, Name = @"baseCell")]
		[SerializeField]
		private CellMessage _baseCell = new CellMessage();
		public CellMessage BaseCell { get { return _baseCell; } }

		/// <summary>
		/// A counter's servings in the order they are served; null until first used.
		/// </summary>
		[ProtoMember(2)]
		public List<SpicedOrderMessage> spiceQueue = null;

		[ProtoMember(3)]
		public bool needsTap;
	}
}
