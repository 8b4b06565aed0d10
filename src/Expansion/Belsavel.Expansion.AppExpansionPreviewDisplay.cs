/*
 * Builds a preview of an expansion from its bounding rect under a new "ExpansionBlock" child of
 * this object's parent. It places one ground preview tile per cell, plus one wall preview when the
 * rect lies on the x = 0 or y = 0 edge. HideExpansionBlock destroys that child with all of its
 * tiles.
 */
namespace Belsavel.Expansion
{
    using Belsavel.CellBoard;
    using Belsavel.Core;
    using Belsavel.Game;
    using Belsavel.Items;
    using UnityEngine;

    public class AppExpansionPreviewDisplay : MonoBehaviour
    {
        private const string EXPANSION_GROUND_TILE_PREFAB_NAME = "tile_preview";
        private const string EXPANSION_WALL_TILE_PREFAB_NAME = "wall_preview";

        private const float kYWallRotation = 90.0f;
        private const float kWallOffset = -0.5f;
        private GameObject _expansionBlock;

        public void ShowExpansionBlock(ExpansionModel expansionModel)
        {
            ExpansionMessage baseExpansion = expansionModel.ExpansionMessage;
            // The block hangs off the parent, not this object, so destroying this component alone
            // leaves the tiles in place.
            _expansionBlock = transform.parent.AddChild("ExpansionBlock");
            
            ItemInstantiator instantiator = _expansionBlock.AddComponent<ItemInstantiator>();
            
            Rect expansionRect = baseExpansion.BoundingRect;
            
            // Rect values are truncated to ints, e.g. x 2, y 3, width 2, height 1 gives tiles at
            // (2, 0, 3) and (3, 0, 3).
            int width = (int)expansionRect.width;
            int height = (int)expansionRect.height;
            int expansionRectX = (int)expansionRect.x;
            int expansionRectY = (int)expansionRect.y;
            
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    // The rect's y maps to world z. The position is declared inside the loop, so
                    // each callback captures its own value even if it runs later.
                    Vector3 previewTilePosition = new Vector3(expansionRectX + i, 0, expansionRectY + j);
                    instantiator.InstantiateItem(
                        EXPANSION_GROUND_TILE_PREFAB_NAME,
                        (expansionGroundTile) =>
                        {
                            expansionGroundTile.transform.localPosition = previewTilePosition;
                        }
                    );
                }
            }
            
            // At most one wall is placed; when both x and y are 0, the x edge wins.
            if (expansionRectX == 0 || expansionRectY == 0)
            {
                Vector3 wallPreviewTilePosition;
                Quaternion wallRotation;
                
                if (expansionRectX == 0)
                {
                    // On the x edge the wall sits at x -0.5, turned 90 degrees about Y; otherwise
                    // it sits at z -0.5 unrotated, at the rect's corner coordinate.
                    wallPreviewTilePosition = new Vector3(kWallOffset, 0, expansionRectY);
                    wallRotation = Quaternion.Euler(0, kYWallRotation, 0);
                }
                else
                {
                    wallPreviewTilePosition = new Vector3(expansionRectX, 0, kWallOffset);
                    wallRotation = Quaternion.Euler(0, 0, 0);
                }
                
                instantiator.InstantiateItem(
                    EXPANSION_WALL_TILE_PREFAB_NAME,
                    (expansionWallTile) =>
                    {
                        expansionWallTile.transform.localPosition = wallPreviewTilePosition;
                        expansionWallTile.transform.localRotation = wallRotation;
                    }
                );
            }
        }

        public void HideExpansionBlock()
        {
            if (_expansionBlock)
            {
                Destroy(_expansionBlock);
                // Cleared so repeated calls do nothing.
                _expansionBlock = null;
            }
        }
    }
}
