using UnityEngine;

using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Shows the floor of an expansion being built: one "tile_construction" piece per slot it
	/// covers, under a block object beside the expansion's own object.
	/// </summary>
	public class ExpansionProgressDisplay : MonoBehaviour
	{
		const string kConstructionTilePrefabName = "tile_construction";

		GameObject _expansionBlock;

		public void ShowExpansionBlock(ExpansionModel expansionModel)
		{
			_expansionBlock = transform.parent.AddChild("ExpansionProgressBlock" + expansionModel.ExpansionId);
			ItemInstantiator instantiator = _expansionBlock.AddComponent<ItemInstantiator>();
			Rect rect = expansionModel.ExpansionMessage.BoundingRect;
			for (int i = 0; i < (int)rect.width; i++)
			{
				for (int j = 0; j < (int)rect.height; j++)
				{
					Vector3 tilePosition = new Vector3((int)rect.x + i, 0, (int)rect.y + j);
					instantiator.InstantiateItem(kConstructionTilePrefabName, tile => tile.transform.localPosition = tilePosition);
				}
			}
		}

		public void hideExpansionBlock(ExpansionModel expansionModel)
		{
			if (_expansionBlock)
			{
				Destroy(_expansionBlock);
				_expansionBlock = null;
			}
		}
	}
}
