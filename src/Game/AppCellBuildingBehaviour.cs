using UnityEngine;

using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Events;
using Belsavel.Shop;

namespace Belsavel.Game
{
	/// <summary>
	/// The game's building: once its building time is over it waits for the player's tap
	/// (AppCell.NeedsTap) before it is finished. The wait can be cut short with gems
	/// (FertilizeBuilding). Its state machine is "AppCellBuildingStateMachine".
	/// </summary>
	[ShouldAttachWhileBuilding(true)]
	public class AppCellBuildingBehaviour : CellBuildingBehaviour
	{
		const int kMinimumFertilizeCost = 1;

		AppCell AppCell
		{
			get { return (AppCell)_cell; }
		}

		protected override string AnimatorControllerName
		{
			get { return "AppCellBuildingStateMachine"; }
		}

		public string BuildingItemName
		{
			get { return _cell.item.Name; }
		}

		public string BuildingItemImageName
		{
			get { return _cell.item.ItemInfo.CellBoardItem.thumbnail; }
		}

		/// <summary>
		/// The gems that finish the building now: its speed-up cost prorated by the time left.
		/// </summary>
		public int FertilizeCost
		{
			get { return CellBoardUtils.ProratedFertilizeCost((int)Maturity, _cell.item.ItemInfo.CellBoardItem.buildFertilizeCost, (int)TimeLeft, kMinimumFertilizeCost); }
		}

		protected override string CurrentStateTrigger()
		{
			if (!_cell.IsUnderConstruction() && !_cell.IsBeingBuilt() && AppCell.NeedsTap)
			{
				return kIsReadyForTapping;
			}
			return base.CurrentStateTrigger();
		}

		protected override void BuildingTimeOver()
		{
			SetStateTrigger(AppCell.NeedsTap ? kIsReadyForTapping : kIsFullyBuilt);
		}

		/// <summary>
		/// Finishes the building time at once for FertilizeCost gems (FertilizeBuildingChangeEventMessage);
		/// the building then waits for the tap. False when it is not being built or the gems are
		/// short.
		/// </summary>
		public bool FertilizeBuilding()
		{
			if (!_cell.IsBeingBuilt())
			{
				return false;
			}
			int cost = FertilizeCost;
			if (!Singleton<CurrencyManager>.Instance.SpendCurrency(cost, CurrencyManager.CurrencyType.FAVORPOINTS))
			{
				return false;
			}
			Singleton<ChangeEventController>.Instance.AddChangeEvent(new FertilizeBuildingChangeEventMessage(_cell.CellId, cost));
			_cell.CellInfo.BaseCell.startTime = TimeUtils.Now;
			return true;
		}

		/// <summary>
		/// The player's tap finishes the building (TapOnConstructedCellChangeEventMessage): it
		/// counts as owned, and the cell gets the behaviours that waited for it to be built.
		/// </summary>
		public void TapToFinishBuilding()
		{
			if (!AppCell.NeedsTap)
			{
				return;
			}
			AppCell.AppCellInfo.needsTap = false;
			var tapChangeEvent = new Game.ChangeEvents.TapOnConstructedCellChangeEventMessage(_cell.CellId, _cell.ItemId);
			Singleton<ChangeEventController>.Instance.AddChangeEvent(tapChangeEvent);
			EventManager.BroadcastEvent(new UpdateHaveItemEvent(_cell.ItemId));
			SetStateTrigger(kIsFullyBuilt);
			_cell.RefreshCellItem(false);
		}
	}
}
