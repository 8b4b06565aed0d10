using UnityEngine;

using Belsavel.GameModes;
using Belsavel.InputHandling;
using Belsavel.UI;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Edits its wall decoration in EditableItemEditMode: a new one (not yet placed) gets the move
	/// view (buy, cancel), a placed one the edit view (store, sell); while editing, a finger that
	/// starts on it drags it from wall to wall. A placed decoration is edited by a tap in board
	/// design mode and stops being edited when a tap lands off it. When the mode is left a new one
	/// that was not bought goes away, and a placed one stays on the wall it was dragged to when that
	/// wall is free (BoardWallFeature.MoveWallDeco) or goes back.
	/// </summary>
	[RequireComponent(typeof(WallDecoBlock))]
	public class WallDecoEditModeHandler : MonoBehaviour
	{
		WallDecoBlock _deco;
		bool _isEditing;
		bool _isDragging;
		bool _wasPlaced;
		WallBlock _startWall;
		ItemMoveViewController _moveViewController;
		ItemEditViewController _editViewController;

		void Awake()
		{
			_deco = GetComponent<WallDecoBlock>();
		}

		void OnDestroy()
		{
			StopListening();
		}

		/// <summary>
		/// The tap of board design mode: starts editing a placed decoration.
		/// </summary>
		void BoardDesignModeOnObjectTapEnded(TappableObject tapObject)
		{
			if (_deco.IsPlaced)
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
			_wasPlaced = _deco.IsPlaced;
			_startWall = _deco.Wall;

			EditableItemEditMode.OnCellEditModeWillLeave += HandleEditModeWillLeave;
			TouchInput.TouchBegin += HandleTouchBegin;
			TouchInput.TouchMove += HandleTouchMove;
			TouchInput.TouchEnd += HandleTouchEnd;
			GameModeManager.Instance.EnableGameMode<EditableItemEditMode>();

			if (_wasPlaced)
			{
				_editViewController = new ItemEditViewController(_deco);
				_editViewController.Present(ViewPresentation.Immediate);
			}
			else
			{
				_moveViewController = new ItemMoveViewController(_deco);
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

			if (!_wasPlaced)
			{
				if (!_deco.IsPlaced)
				{
					Destroy(gameObject);
				}
				return;
			}
			if (_deco == null || _deco.Wall == _startWall || _startWall.Decoration != _deco)
			{
				return;
			}
			BoardWallFeature feature = _startWall.GetComponentInParent<BoardWallFeature>();
			if (!_deco.IsItemPlacementValid() || !feature.MoveWallDeco(_deco, _startWall))
			{
				_deco.HangOnWall(_startWall);
			}
		}

		#region Dragging
		void HandleTouchBegin(TouchInput.TouchEventData data)
		{
			_isDragging = WallUnder(data.TouchPosition) != null && IsOnDeco(data.TouchPosition);
		}

		/// <summary>
		/// The decoration follows the finger to the wall under it.
		/// </summary>
		void HandleTouchMove(TouchInput.TouchEventData data)
		{
			if (!_isDragging)
			{
				return;
			}
			WallBlock wall = WallUnder(data.TouchPosition);
			if (wall == null || wall == _deco.Wall)
			{
				return;
			}
			_deco.HangOnWall(wall);
			if (_moveViewController != null)
			{
				_moveViewController.BuyEnabled(_deco.IsItemPlacementValid());
			}
		}

		/// <summary>
		/// A tap off a placed decoration ends its editing.
		/// </summary>
		void HandleTouchEnd(TouchInput.TouchEventData data)
		{
			if (_isDragging)
			{
				_isDragging = false;
				return;
			}
			if (_wasPlaced && !IsOnDeco(data.TouchPosition))
			{
				GameModeManager.Instance.DisableCurrentGameMode();
			}
		}

		bool IsOnDeco(Vector2 screenPoint)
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

		WallBlock WallUnder(Vector2 screenPoint)
		{
			foreach (RaycastHit hit in Physics.RaycastAll(Camera.main.ScreenPointToRay(screenPoint)))
			{
				WallBlock wall = hit.collider.GetComponent<WallBlock>();
				if (wall != null)
				{
					return wall;
				}
			}
			return null;
		}
		#endregion
	}
}
