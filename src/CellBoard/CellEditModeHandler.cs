using UnityEngine;

using Belsavel.Core;
using Belsavel.GameModes;
using Belsavel.InputHandling;
using Belsavel.UI;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Edits its cell in EditableItemEditMode: a new cell (not yet on the board) gets the move view
	/// (buy, rotate, cancel), a placed one the edit view (store, rotate, sell); while editing, a
	/// finger that starts on the cell drags it from slot to slot. A placed cell is edited by a tap
	/// in board design mode and stops being edited when a tap lands off it. When the mode is left a
	/// new cell that was not bought goes away, and a placed cell keeps where it was dragged and
	/// turned when it may stand there (BoardManager.CellMovedToPosition) or goes back. A cell that
	/// leaves the board (stored or sold) takes its object with it.
	/// </summary>
	[RequireComponent(typeof(Cell))]
	public class CellEditModeHandler : MonoBehaviour
	{
		Cell _cell;
		bool _isEditing;
		bool _isDragging;
		bool _wasPlaced;
		int _startX;
		int _startZ;
		int _startRotation;
		ItemMoveViewController _moveViewController;
		ItemEditViewController _editViewController;

		void Awake()
		{
			_cell = GetComponent<Cell>();
			BoardManager.OnCellRemovedFromBoard += HandleCellRemovedFromBoard;
		}

		void OnDestroy()
		{
			BoardManager.OnCellRemovedFromBoard -= HandleCellRemovedFromBoard;
			StopListening();
		}

		/// <summary>
		/// The tap of board design mode: starts editing a placed cell.
		/// </summary>
		void BoardDesignModeOnObjectTapEnded(TappableObject tapObject)
		{
			if (BoardManager.Instance.IsAlreadyPurchasedCell(_cell))
			{
				EnterEditMode();
			}
		}

		public void EnterEditMode()
		{
			if (_isEditing)
			{
				return;
			}
			_isEditing = true;
			_wasPlaced = BoardManager.Instance.IsAlreadyPurchasedCell(_cell);
			CellMessage cellMessage = _cell.CellInfo.BaseCell;
			_startX = cellMessage.ServerX;
			_startZ = cellMessage.ServerZ;
			_startRotation = cellMessage.Rotation.ClientToServerRotation();

			EditableItemEditMode.OnCellEditModeWillLeave += HandleEditModeWillLeave;
			TouchInput.TouchBegin += HandleTouchBegin;
			TouchInput.TouchMove += HandleTouchMove;
			TouchInput.TouchEnd += HandleTouchEnd;
			GameModeManager.Instance.EnableGameMode<EditableItemEditMode>();

			if (_wasPlaced)
			{
				_editViewController = new ItemEditViewController(_cell);
				_editViewController.Present(ViewPresentation.Immediate);
			}
			else
			{
				_moveViewController = new ItemMoveViewController(_cell);
				_moveViewController.Present(ViewPresentation.Immediate);
			}
		}

		void StopListening()
		{
			EditableItemEditMode.OnCellEditModeWillLeave -= HandleEditModeWillLeave;
			TouchInput.TouchBegin -= HandleTouchBegin;
			TouchInput.TouchMove -= HandleTouchMove;
			TouchInput.TouchEnd -= HandleTouchEnd;
		}

		void HandleEditModeWillLeave()
		{
			StopListening();
			_isEditing = false;
			_isDragging = false;
			if (_editViewController != null)
			{
				_editViewController.Dismiss();
				_editViewController = null;
			}
			if (_moveViewController != null)
			{
				_moveViewController.Dismiss();
				_moveViewController = null;
			}

			bool onBoard = BoardManager.Instance.IsAlreadyPurchasedCell(_cell);
			if (!_wasPlaced)
			{
				if (!onBoard)
				{
					Destroy(gameObject);
				}
				return;
			}
			if (!onBoard)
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

		#region Dragging
		void HandleTouchBegin(TouchInput.TouchEventData data)
		{
			_isDragging = IsOnCell(data.TouchPosition);
		}

		/// <summary>
		/// The cell follows the finger to the slot under it.
		/// </summary>
		void HandleTouchMove(TouchInput.TouchEventData data)
		{
			Vector3 slot;
			if (!_isDragging || !SlotUnder(data.TouchPosition, out slot) || slot == _cell.transform.localPosition)
			{
				return;
			}
			_cell.UpdatePosition(slot, _cell.transform.localRotation);
			if (_moveViewController != null)
			{
				_moveViewController.BuyEnabled(_cell.IsItemPlacementValid());
			}
		}

		/// <summary>
		/// A tap off a placed cell ends its editing.
		/// </summary>
		void HandleTouchEnd(TouchInput.TouchEventData data)
		{
			if (_isDragging)
			{
				_isDragging = false;
				return;
			}
			if (_wasPlaced && !IsOnCell(data.TouchPosition))
			{
				GameModeManager.Instance.DisableCurrentGameMode();
			}
		}

		bool IsOnCell(Vector2 screenPoint)
		{
			foreach (RaycastHit hit in Physics.RaycastAll(Camera.main.ScreenPointToRay(screenPoint)))
			{
				if (hit.collider.gameObject == gameObject)
				{
					return true;
				}
			}
			return false;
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
		#endregion
	}
}
