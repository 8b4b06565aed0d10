using Belsavel.Core;

namespace Belsavel.CellBoard.NPCs
{
	/// <summary>
	/// The seat of a chair: its chair, and the table beside it (a board cell next to the chair's
	/// with a TableCellBehaviour), where a seated NPC puts its food.
	/// </summary>
	public class ChairNPCWaypoint : NPCWaypoint
	{
		public ChairCellBehaviour Chair
		{
			get { return GetComponentInParent<ChairCellBehaviour>(); }
		}

		/// <summary>
		/// The first table next to the chair, or null.
		/// </summary>
		public TableCellBehaviour Table
		{
			get
			{
				ChairCellBehaviour chair = Chair;
				Cell chairCell = chair == null ? null : chair.GetComponent<Cell>();
				if (chairCell == null)
				{
					return null;
				}
				foreach (Cell cell in CellRegistry.Instance.Cells)
				{
					TableCellBehaviour table = cell.GetComponent<TableCellBehaviour>();
					if (table != null && cell.IsAdjacentToCell(chairCell))
					{
						return table;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// An NPC is at the chair (walked there, or put there): the chair is its current waypoint
		/// and is held by it.
		/// </summary>
		public void OnNPCArrivedToMe(NPC npc)
		{
			occupant = npc;
			npc.CurrentWaypoint = this;
			NPCArrived(npc);
		}
	}
}
