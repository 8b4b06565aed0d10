using UnityEngine;

using Belsavel.GameModes;
using Belsavel.InputHandling;
using Belsavel.UI;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Edits its item in EditableItemEditMode: a new item (not yet placed) gets the move view, a
	/// placed one the edit view; while editing, a finger that starts on the item drags it
	/// (DragTo). A placed item is edited by a tap in board design mode and stops being edited when
	/// a tap lands off it. When the mode is left a new item that was not bought goes away, and a
	/// placed one is kept where it was dragged or put back (KeepOrPutBack).
	/// </summary>
	public abstract class EditableItemEditModeHandler : MonoBehaviour
	{
		bool _isEditing;
		bool _isDragging;
		bool _wasPlaced;
		ItemMoveViewController _moveViewController;
		ItemEditViewController _editViewController;

		protected abstract IEditableItem Item { get; }

		protected abstract bool IsPlaced { get; }

		/// <summary>Remembers where the item starts, as editing begins.</summary>
		protected abstract void RememberStart();

		/// <summary>A placed item that was edited stays where it was dragged when it may, or goes back.</summary>
		protected abstract void KeepOrPutBack();

		/// <summary>Moves the item to the place under the screen point; false when it did not move.</summary>
		protected abstract bool DragTo(Vector2 screenPoint);

		protected virtual void OnDestroy()
		{
			StopListening();
		}

		/// <summary>
		/// The tap of board design mode: starts editing a placed item.
		/// </summary>
		void BoardDesignModeOnObjectTapEnded(TappableObject tapObject)
		{
			if (IsPlaced)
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
			_wasPlaced = IsPlaced;
			RememberStart();

			EditableItemEditMode.OnCellEditModeWillLeave += HandleEditModeWillLeave;
			TouchInput.TouchBegin += HandleTouchBegin;
			TouchInput.TouchMove += HandleTouchMove;
			TouchInput.TouchEnd += HandleTouchEnd;
			GameModeManager.Instance.EnableGameMode<EditableItemEditMode>();

			if (_wasPlaced)
			{
				_editViewController = new ItemEditViewController(Item);
				_editViewController.Present(ViewPresentation.Immediate);
			}
			else
			{
				_moveViewController = new ItemMoveViewController(Item);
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
				if (!IsPlaced)
				{
					Destroy(gameObject);
				}
				return;
			}
			KeepOrPutBack();
		}

		#region Dragging
		/// <summary>Whether a finger that goes down at the screen point drags the item.</summary>
		protected virtual bool StartsDrag(Vector2 screenPoint)
		{
			return IsOnItem(screenPoint);
		}

		void HandleTouchBegin(TouchInput.TouchEventData data)
		{
			_isDragging = StartsDrag(data.TouchPosition);
		}

		void HandleTouchMove(TouchInput.TouchEventData data)
		{
			if (_isDragging && DragTo(data.TouchPosition) && _moveViewController != null)
			{
				_moveViewController.BuyEnabled(Item.IsItemPlacementValid());
			}
		}

		/// <summary>
		/// A tap off a placed item ends its editing.
		/// </summary>
		void HandleTouchEnd(TouchInput.TouchEventData data)
		{
			if (_isDragging)
			{
				_isDragging = false;
				return;
			}
			if (_wasPlaced && !IsOnItem(data.TouchPosition))
			{
				GameModeManager.Instance.DisableCurrentGameMode();
			}
		}

		protected bool IsOnItem(Vector2 screenPoint)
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
		#endregion
	}
}
