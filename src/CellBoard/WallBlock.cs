using UnityEngine;

using Belsavel.Core;
using Belsavel.GameModes;
using Belsavel.InputHandling;
using Belsavel.Items;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// One wall segment on the board's edge, showing its wall item, with the decoration hung on it.
	/// A segment at slot (x, z) runs along the slot's low-z edge (WallOrientation.AlongX) or its
	/// low-x edge (AlongZ, turned 90 degrees). In wall edit mode a tap on it puts up the wall item
	/// being placed (WallEditMode.wallId).
	/// </summary>
	public class WallBlock : MonoBehaviour
	{
		const float kHeight = 2f;
		const float kThickness = 0.1f;

		BoardWallFeature _feature;
		GameObject _model;
		int _loadCount;

		/// <summary>
		/// The segment's message in the board model.
		/// </summary>
		public WallMessage WallInfo { get; private set; }

		public int ItemId
		{
			get { return WallInfo.itemId; }
		}

		/// <summary>
		/// The decoration placed on this wall; null for none. One being placed is not counted
		/// until it is bought.
		/// </summary>
		public WallDecoBlock Decoration { get; internal set; }

		public void InitWithMessage(WallMessage message, BoardWallFeature feature)
		{
			WallInfo = message;
			_feature = feature;
			gameObject.name = "Wall " + message.x + "," + message.z + " " + message.orientation;
			if (message.orientation == WallOrientation.AlongX)
			{
				transform.localPosition = new Vector3(message.x, 0, message.z - 0.5f);
				transform.localRotation = Quaternion.identity;
			}
			else
			{
				transform.localPosition = new Vector3(message.x - 0.5f, 0, message.z);
				transform.localRotation = Quaternion.Euler(0, 90, 0);
			}
			BoxCollider box = gameObject.GetOrAddComponent<BoxCollider>();
			box.size = new Vector3(1, kHeight, kThickness);
			box.center = new Vector3(0, kHeight / 2f, 0);
			RefreshModel();
		}

		/// <summary>
		/// The tap of wall edit mode: puts up the wall item being placed.
		/// </summary>
		void WallEditModeOnObjectTapEnded(TappableObject tapObject)
		{
			_feature.SwitchWall(this, WallEditMode.wallId);
		}

		/// <summary>
		/// Shows the model of the segment's wall item; a later load replaces an earlier one still
		/// on its way.
		/// </summary>
		internal void RefreshModel()
		{
			int load = ++_loadCount;
			gameObject.GetOrAddComponent<ItemInstantiator>().InstantiateItem(ItemId, newModel =>
			{
				if (load != _loadCount)
				{
					Destroy(newModel);
					return;
				}
				if (_model != null)
				{
					Destroy(_model);
				}
				_model = newModel;
			});
		}
	}
}
