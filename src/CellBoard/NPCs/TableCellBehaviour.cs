using System.Collections.Generic;

using UnityEngine;

using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.CellBoard.NPCs
{
	/// <summary>
	/// A table on the board: customers reserve it while they look for a seat, and a seated
	/// customer's food is shown on it while they eat.
	/// </summary>
	[RequireComponent(typeof(Cell))]
	public class TableCellBehaviour : MonoBehaviour
	{
		readonly HashSet<NPC> _reservations = new HashSet<NPC>();
		GameObject _food;
		int _foodItemId;

		/// <summary>
		/// True when a chair stands next to the table.
		/// </summary>
		public bool HasChair
		{
			get
			{
				Cell tableCell = GetComponent<Cell>();
				foreach (Cell cell in CellRegistry.Instance.Cells)
				{
					if (cell.GetComponent<ChairCellBehaviour>() != null && cell.IsAdjacentToCell(tableCell))
					{
						return true;
					}
				}
				return false;
			}
		}

		public void ReserveForNPC(NPC npc)
		{
			_reservations.Add(npc);
		}

		public void UnreserveFromNPC(NPC npc)
		{
			_reservations.Remove(npc);
		}

		/// <summary>
		/// Shows the food item on the table (in place of any shown before).
		/// </summary>
		public void PlaceFood(int foodItemId)
		{
			RemoveFood();
			_foodItemId = foodItemId;
			ItemInstantiator instantiator = gameObject.GetOrAddComponent<ItemInstantiator>();
			instantiator.InstantiateItem(foodItemId, newObject =>
			{
				// The food may have been taken away while its model loaded.
				if (_foodItemId != foodItemId)
				{
					Destroy(newObject);
					return;
				}
				_food = newObject;
				_food.transform.SetParent(GetComponent<Cell>().pivot);
				_food.transform.localPosition = Vector3.up;
			});
		}

		public void RemoveFood()
		{
			_foodItemId = 0;
			if (_food != null)
			{
				Destroy(_food);
				_food = null;
			}
		}
	}
}
