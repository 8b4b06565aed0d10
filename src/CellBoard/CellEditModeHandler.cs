using UnityEngine;

using Belsavel.Core;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Edits its cell (EditableItemEditModeHandler): the move view offers buy, rotate and cancel,
	/// the edit view store, rotate and sell, and a drag moves the cell from slot to slot. When the
	/// mode is left a placed cell keeps where it was dragged and turned when it may stand there
	/// (BoardManager.CellMovedToPosition) or goes back. A cell that leaves the board (stored or
	/// sold) takes its object with it.
	/// </summary>
	[RequireComponent(typeof(Cell))]
	public class CellEditModeHandler : EditableItemEditModeHandler
	{
		Cell _cell;
		int _startX;
		int _startZ;
		int _startRotation;

		protected override IEditableItem Item { get { return _cell; } }

		protected override bool IsPlaced { get { return BoardManager.Instance.IsAlreadyPurchasedCell(_cell); } }

		void Awake()
		{
			_cell = GetComponent<Cell>();
			BoardManager.OnCellRemovedFromBoard += HandleCellRemovedFromBoard;
		}

		protected override void OnDestroy()
		{
			BoardManager.OnCellRemovedFromBoard -= HandleCellRemovedFromBoard;
			base.OnDestroy();
		}

		protected override void RememberStart()
		{
			CellMessage cellMessage = _cell.CellInfo.BaseCell;
			_startX = cellMessage.ServerX;
			_startZ = cellMessage.ServerZ;
			_startRotation = cellMessage.Rotation.ClientToServerRotation();
		}

		protected override void KeepOrPutBack()
		{
			if (!IsPlaced)
			{
				return;
			}

			CellMessage cellMessage = _cell.CellInfo.BaseCell;
			Quaternion rotation = _cell.transform.localRotation;
			if (cellMessage.ServerX == _startX && cellMessage.ServerZ == _startZ && rotation.ClientToServerRotation() == _startRotation)
			{
				return;
			}
			if (_cell.IsItemPlacementValid())
			{
				BoardManager.Instance.CellMovedToPosition(_cell, _cell.transform.localPosition, rotation);
			}
			else
			{
				_cell.UpdatePosition(new Vector3(_startX, 0, _startZ), Quaternion.Euler(0, _startRotation, 0));
			}
		}

		void HandleCellRemovedFromBoard(Cell cell)
		{
			if (cell == _cell)
			{
				Destroy(gameObject);
			}
		}

		/// <summary>
		/// The cell follows the finger to the slot under it.
		/// </summary>
		protected override bool DragTo(Vector2 screenPoint)
		{
			Vector3 slot;
			if (!SlotUnder(screenPoint, out slot) || slot == _cell.transform.localPosition)
			{
				return false;
			}
			_cell.UpdatePosition(slot, _cell.transform.localRotation);
			return true;
		}

		/// <summary>
		/// The board slot (model space) under the screen point, where the board's floor is.
		/// </summary>
		bool SlotUnder(Vector2 screenPoint, out Vector3 slot)
		{
			slot = Vector3.zero;
			Ray ray = Camera.main.ScreenPointToRay(screenPoint);
			Vector3 board = BoardManager.Instance.transform.position;
			if (System.Math.Abs(ray.direction.y) < 0.0001f)
			{
				return false;
			}
			Vector3 point = ray.origin + ray.direction * ((board.y - ray.origin.y) / ray.direction.y) - board;
			float slotSize = BoardManager.Instance.grid.SlotSize;
			slot = new Vector3(Mathf.Round(point.x / slotSize) * slotSize, 0, Mathf.Round(point.z / slotSize) * slotSize);
			return true;
		}
	}
}
