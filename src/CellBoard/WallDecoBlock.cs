using UnityEngine;

using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// A decoration hung on a wall (a window, a picture, a door): an editable item that the edit
	/// views buy, move from wall to wall, store and sell through the board's BoardWallFeature. Its
	/// model's IWallDecoration components hear when it is hung on a wall and taken off.
	/// </summary>
	public class WallDecoBlock : MonoBehaviour, IEditableItem
	{
		const float kHangingHeight = 1f;

		BoardWallFeature _feature;
		GameObject _model;

		/// <summary>
		/// The wall the decoration hangs on now; while it is moved or placed, the wall it is shown on.
		/// </summary>
		public WallBlock Wall { get; private set; }

		public int ItemId { get; private set; }

		public Transform ObjectTransform
		{
			get { return transform; }
		}

		/// <summary>
		/// Set while it is one of the board's decorations (bought and placed).
		/// </summary>
		public bool IsPlaced
		{
			get { return Wall != null && Wall.Decoration == this; }
		}

		public void Init(int itemId, BoardWallFeature feature)
		{
			ItemId = itemId;
			_feature = feature;
			gameObject.GetOrAddComponent<ItemInstantiator>().InstantiateItem(itemId, newModel =>
			{
				_model = newModel;
				if (Wall != null)
				{
					NotifyDecorations(Wall, true);
				}
			});
		}

		/// <summary>
		/// Shows the decoration on the wall (taking it off the one it was on). Whether it is placed
		/// there is the feature's business.
		/// </summary>
		public void HangOnWall(WallBlock wall)
		{
			if (Wall == wall)
			{
				return;
			}
			if (Wall != null)
			{
				NotifyDecorations(Wall, false);
			}
			Wall = wall;
			gameObject.name = "WallDeco " + wall.WallInfo.x + "," + wall.WallInfo.z + " " + wall.WallInfo.orientation;
			transform.SetParent(wall.transform, false);
			transform.localPosition = new Vector3(0, kHangingHeight, 0);
			transform.localRotation = Quaternion.identity;
			NotifyDecorations(wall, true);
		}

		void NotifyDecorations(WallBlock wall, bool hung)
		{
			if (_model == null)
			{
				return;
			}
			foreach (IWallDecoration decoration in _model.GetComponentsInChildren<IWallDecoration>())
			{
				if (hung)
				{
					decoration.OnParentDecoration(wall);
				}
				else
				{
					decoration.OnDeparentDecoration(wall);
				}
			}
		}

		#region IEditableItem
		public bool CanStoreEditableItem()
		{
			return IsPlaced && HasItemFlag(ItemFlags.FLAG_STORABLE);
		}

		/// <summary>
		/// A decoration hangs flat on its wall, so it does not turn.
		/// </summary>
		public bool CanRotateEditableItem()
		{
			return false;
		}

		public bool CanSellEditableItem()
		{
			return IsPlaced && !HasItemFlag(ItemFlags.FLAG_NONSELLABLE);
		}

		public void RotateEditableItem()
		{
		}

		public bool StoreEditableItem()
		{
			return _feature.StoreWallDeco(this);
		}

		public void SellEditableItem()
		{
			_feature.SellWallDeco(this);
		}

		/// <summary>
		/// On a wall that holds no other decoration.
		/// </summary>
		public bool IsItemPlacementValid()
		{
			return Wall != null && (Wall.Decoration == null || Wall.Decoration == this);
		}

		public bool AddItem()
		{
			return _feature.AddWallDeco(this);
		}
		#endregion

		bool HasItemFlag(int flag)
		{
			ICellBoardItemMessage item = Singleton<CellBoardItemList>.Instance.LoadById(ItemId);
			return item != null && item.CellBoardItem != null && (item.CellBoardItem.flags & flag) != 0;
		}
	}
}
