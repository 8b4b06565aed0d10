/*
 * Adds currency handling to ground-tile editing. When a tap tries to place the selected tile, the
 * tile is looked up by id. If the switch is refused, a not-enough-gems or not-enough-coins dialog
 * may show and the tap ends there. If the switch is allowed and the tile is not already in board
 * storage, a floating cost label shows at the block before the base GroundBlock handling runs.
 */
using Belsavel.UI;
using Belsavel.Shop;
using Belsavel.CellBoard;
using Belsavel.InputHandling;

using UnityEngine;
using Belsavel.Game;
using Belsavel.Items;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Extends ground block to support currency
	/// </summary>
	public class AppGroundBlock : GroundBlock
	{
		const string kFloatingTextImagePrefab = "FloatingTextPurchased";
		
		public override bool GroundEditModeOnObjectTapEnded(TappableObject tapObject)
		{
			int tileId = GroundEditMode.tileId;

			ICellBoardItemMessage	itemMessage	= Singleton<CellBoardItemList>.Instance.LoadById(tileId);

			if (itemMessage == null)
			{
				// An unknown tile id reports the tap as unhandled without reaching the base class.
				return false;
			}
		
			// check to see if user can switch the tile
			if (!_dataSource.CanSwitchGroundTile(tileId, TileID))
			{
				// Gems take precedence: an item with any positive favorCost is judged only on
				// gems, even if it also has a coin cost.
				if (itemMessage.CellBoardItem.favorCost > 0)
				{
					if (!Singleton<CurrencyManager>.Instance.CheckIfUserCanAfford(itemMessage.CellBoardItem.favorCost, CurrencyManager.CurrencyType.FAVORPOINTS))
					{
						MessageViewController controller = new MessageViewController(AppSharedStrings.FailMessageTitle, AppSharedStrings.FailMessageBodyNotEnoughFavor, "MessageDialog");
						MessageViewController.Present(controller, ViewPresentation.Immediate);
					}
				}
				else if (!Singleton<CurrencyManager>.Instance.CheckIfUserCanAfford(itemMessage.CellBoardItem.cost, CurrencyManager.CurrencyType.CASH))
				{
					MessageViewController controller = new MessageViewController(AppSharedStrings.FailMessageTitle, AppSharedStrings.FailMessageBodyNotEnoughCoins, "MessageDialog");
					MessageViewController.Present(controller, ViewPresentation.Immediate);
				}
				// A refused switch always returns false. The dialog appears only when the
				// affordability check fails, so a refusal for any other reason is silent.
				return false;
			}
			else
			{
				if (!BoardStorageManager.Instance.HasItem(tileId))
				{
					if (itemMessage.CellBoardItem.favorCost > 0)
					{
						ShowItemPurchasedMessage(gameObject.transform.position, itemMessage.CellBoardItem.favorCost.ToString(), "icon_gem_small.png");
					}
					else
					{
						// Items with no positive favorCost are labelled with their coin cost, e.g.
						// a cost of 25 shows "25" with the coin icon.
						ShowItemPurchasedMessage(gameObject.transform.position, itemMessage.CellBoardItem.cost.ToString(), "icon_coin_small.png");
					}
				}
			}			
		
			return base.GroundEditModeOnObjectTapEnded(tapObject);
		}
		
		
		private void ShowItemPurchasedMessage(Vector3 worldPoint, string cost, string currencyImage)
		{
			Belsavel.UI.WorldSpaceFloatingTextViewController.Present(new Belsavel.UI.WorldSpaceFloatingTextViewController(kFloatingTextImagePrefab, worldPoint, cost, currencyImage));
		}
	}
}
