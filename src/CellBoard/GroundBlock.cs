using UnityEngine;

using Belsavel.Core;
using Belsavel.InputHandling;
using Belsavel.Items;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The floor of one expansion: a block over the expansion's slots showing its floor tile item.
	/// In ground edit mode a tap on it lays the tile being laid (GroundEditMode.tileId); its
	/// GroundEditModeHandler decides whether the tile may be laid and pays for it.
	/// </summary>
	public class GroundBlock : MonoBehaviour
	{
		const float kThickness = 0.1f;

		protected GroundEditModeHandler _dataSource;

		GroundBlockMessage _message;
		GameObject _model;
		int _loadCount;

		/// <summary>
		/// The floor tile item the block shows.
		/// </summary>
		public int TileID
		{
			get { return _message.tileId; }
		}

		public int ExpansionId
		{
			get { return _message.expansionId; }
		}

		/// <summary>
		/// Lays the block over the slots of rect (model space: x and y of the rect are x and z) and
		/// shows its tile.
		/// </summary>
		public void InitWithMessage(GroundBlockMessage message, Rect rect, GroundEditModeHandler dataSource)
		{
			_message = message;
			_dataSource = dataSource;
			gameObject.name = "Ground " + message.expansionId;
			transform.localPosition = new Vector3(rect.x + (rect.width - 1) / 2f, 0, rect.y + (rect.height - 1) / 2f);
			BoxCollider box = gameObject.GetOrAddComponent<BoxCollider>();
			box.size = new Vector3(rect.width, kThickness, rect.height);
			box.center = new Vector3(0, -kThickness / 2f, 0);
			LoadTileModel();
		}

		/// <summary>
		/// The tap of ground edit mode: lays GroundEditMode.tileId here when the data source allows
		/// it. True when the tile was laid.
		/// </summary>
		public virtual bool GroundEditModeOnObjectTapEnded(TappableObject tapObject)
		{
			if (!_dataSource.SwitchGroundTile(this, GroundEditMode.tileId))
			{
				return false;
			}
			LoadTileModel();
			return true;
		}

		/// <summary>
		/// Shows the model of the block's tile item under the block; a later load replaces an
		/// earlier one still on its way.
		/// </summary>
		void LoadTileModel()
		{
			int load = ++_loadCount;
			gameObject.GetOrAddComponent<ItemInstantiator>().InstantiateItem(TileID, newModel =>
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
