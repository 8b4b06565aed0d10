using UnityEngine;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Edits its wall decoration (EditableItemEditModeHandler): the move view offers buy and
	/// cancel, the edit view store and sell, and a drag moves it from wall to wall. When the mode
	/// is left a placed one stays on the wall it was dragged to when that wall is free
	/// (BoardWallFeature.MoveWallDeco) or goes back.
	/// </summary>
	[RequireComponent(typeof(WallDecoBlock))]
	public class WallDecoEditModeHandler : EditableItemEditModeHandler
	{
		WallDecoBlock _deco;
		WallBlock _startWall;

		protected override IEditableItem Item { get { return _deco; } }

		protected override bool IsPlaced { get { return _deco.IsPlaced; } }

		void Awake()
		{
			_deco = GetComponent<WallDecoBlock>();
		}

		protected override void RememberStart()
		{
			_startWall = _deco.Wall;
		}

		protected override void KeepOrPutBack()
		{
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

		protected override bool StartsDrag(Vector2 screenPoint)
		{
			return WallUnder(screenPoint) != null && IsOnItem(screenPoint);
		}

		/// <summary>
		/// The decoration follows the finger to the wall under it.
		/// </summary>
		protected override bool DragTo(Vector2 screenPoint)
		{
			WallBlock wall = WallUnder(screenPoint);
			if (wall == null || wall == _deco.Wall)
			{
				return false;
			}
			_deco.HangOnWall(wall);
			return true;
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
	}
}
