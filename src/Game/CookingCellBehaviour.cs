/*
 * Connects a cooking or mixing cell on the board to its animator, dialogs and local notifications.
 * The model objects do the checks and record the changes: CookingCraftModel starts crafts and
 * HarvestCookingCraftModel harvests them. This behaviour wraps those calls. It refuses early with
 * a message dialog when the player cannot pay, and it copies the cell message's craft and
 * secondary item ids into animator parameters after a model call succeeds. The animator state
 * behaviours in the other files then react to those parameters.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Crafting;
using Belsavel.Events;
using Belsavel.Game.ChangeEvents;
using Belsavel.InputHandling;
using Belsavel.Shop;
using Belsavel.UI;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.Game
{
  /// <summary>
  /// The animator controller is chosen by appliance type: a Mixer cell gets "MixingStateMachine"
  /// and every other type, None included, gets "CookingStateMachine".
  /// </summary>
  [RequireComponent(typeof(Cell))]
  public class CookingCellBehaviour : CraftCellBehaviour, IAppNotificationDataSource
  {
    /**
     * Class for cell behavior to control cooking animations and UI through the use
     * of the animator. Changes are recorded through the data model in CookingCraftModel
     * which also contains the logic for determining what cooking crafts can be
     * started.
     * **/

    StorageFullViewController _storageFullViewController;
    /// <summary>
    /// Stays -1 until StartCraft on this behaviour succeeds for the first time; after that it holds
    /// the craft id most recently passed in.
    /// </summary>
    protected int _mostRecentCraftId = -1;

    protected override string AnimatorControllerName
    {
      get
      {
        return GetApplianceType() == ApplianceType.Mixer ? "MixingStateMachine" : "CookingStateMachine";
      }
    }

    protected override ICraftModel LoadCraftModel(ulong cellId)
    {
      return new CookingCraftModel(cellId);
    }

    protected override IHarvestCraftModel LoadHarvestCraftModel(ulong cellId)
    {
      return new HarvestCookingCraftModel(cellId);
    }

    /// <summary>
    /// Returns an empty list while the cell is idle. While crafting, it returns one notification
    /// that fires after the model's remaining craft time and is labelled with the craft's name, or
    /// an empty name if the craft list lacks the id.
    /// </summary>
    public List<AppScheduleLocalNotification> GetScheduledNotification()
    {
      var notifications = new List<AppScheduleLocalNotification>();
      if (!IsCrafting())
      {
        return notifications;
      }

      var itemId = CellMessage.BaseCell.craftId;
      notifications.Add(
          new AppScheduleLocalNotification(
              LocalNotificationPriority.kItemCooked,
              LocalNotificationCategory.kCooking,
              CookingCraftModel.CraftTimeRemaining,
              itemId,
              AppNotificationStringKeys.kCookingItem,
              CookingCraftModel.GetCraftName(itemId)));

      return notifications;
    }

    protected CookingCraftModel CookingCraftModel
    {
      get { return (CookingCraftModel) CraftModel; }
    }

    /// <summary>
    /// Uses the position of the first TransformHolder found under this object as the focus, and
    /// falls back to the cell pivot when there is none.
    /// </summary>
    public Vector3 FocalPoint
    {
      get
      {
        var focalPoint = gameObject.GetComponentInChildren<TransformHolder>();
        if (focalPoint != null)
        {
          return focalPoint.transformRef.position;
        }

        return _cell.pivot.position;
      }
    }

    public int MostRecentCraftId
    {
      get { return _mostRecentCraftId; }
      private set { _mostRecentCraftId = value; }
    }

    /// <summary>
    /// The secondary item id is read only after base.StartCraft succeeds, so the animator gets the
    /// value set while the craft was starting. If the start fails, neither the animator nor
    /// MostRecentCraftId changes.
    /// </summary>
    public override bool StartCraft(int craftId)
    {
      if (!base.StartCraft(craftId))
      {
        return false;
      }

      // Display the transition item.
      _animator.SetInteger("SecondaryItemId", CellMessage.BaseCell.secondaryItemId);
      MostRecentCraftId = craftId;

      return true;
    }

    /// <summary>
    /// Checks favor points against the current FertilizeCost before calling the base. When the
    /// player is short, the base is never reached, and the player gets a dialog instead.
    /// </summary>
    public override bool Fertilize()
    {
      if (! CurrencyManager.Instance.CheckIfUserCanAfford(FertilizeCost, CurrencyManager.CurrencyType.FAVORPOINTS))
      {
        var controller = new MessageViewController(
              AppSharedStrings.FailMessageTitle, AppSharedStrings.FailMessageBodyNotEnoughFavor,
              "MessageDialog", null, null, null, null);
        MessageViewController.Present(controller, Belsavel.UI.ViewPresentation.Immediate);
        return false;
      }

      return base.Fertilize();
    }

    public ApplianceType GetApplianceType()
    {
      return CookingCraftModel.ApplianceType;
    }

    /// <summary>
    /// Looks up the discovery craft for the given recipe id and checks cash against that craft's
    /// base cost. It then starts the base craft's id rather than the id passed in, so the result is
    /// whatever StartCraft returns.
    /// </summary>
    public bool LearnCraft(int craftId)
    {
      var recipe = DiscoveryManager.Instance.DiscoveryCraftForRecipe(craftId);
      if (recipe == null)
      {
        // can't learn a non-existent recipe
        return false;
      }

      var recipeCost = recipe.BaseCraft.cost;

      if (!CurrencyManager.Instance.CheckIfUserCanAfford(recipeCost, CurrencyManager.CurrencyType.CASH))
      {
        var controller = new MessageViewController(
              AppSharedStrings.FailMessageTitle, AppSharedStrings.FailMessageBodyNotEnoughCoins,
              "MessageDialog", null, null, null, null);
        MessageViewController.Present(controller, Belsavel.UI.ViewPresentation.Immediate);
        return false;
      }

      return StartCraft(recipe.BaseCraft.craftId);
    }

    /// <summary>
    /// When the harvest fails, the model's error code picks the dialog to show. Codes other than
    /// the two handled here return false silently. The storage-full view opens only if none is
    /// already showing, because the field is cleared only by the dismiss callback below.
    /// </summary>
    public override bool HarvestCraft()
    {
      if (!base.HarvestCraft())
      {
        var errorCode = HarvestModel.ErrorCode();
        if (errorCode == HarvestCookingCraftModel.CANNOT_HARVEST_CRAFT_NO_COUNTER)
        {
          var controller = new MessageViewController(
              AppSharedStrings.FailMessageTitle, AppSharedStrings.FailMessageBodyNotEnoughCounters,
              "MessageDialog", null, null, null, null);
          MessageViewController.Present(controller, Belsavel.UI.ViewPresentation.Immediate);
        }
        else if (errorCode == HarvestCookingCraftModel.CANNOT_HARVEST_CRAFT_INGREDIENT_NO_STORAGE)
        {
          if (_storageFullViewController == null)
          {
            _storageFullViewController = new StorageFullViewController(OnStorageFullViewDismiss);
            StorageFullViewController.Present(_storageFullViewController, Belsavel.UI.ViewPresentation.Immediate);
          }
        }
        return false;
      }

      // Clear animator variables
      _animator.SetBool("CraftMaturityReached", false);
      _animator.SetInteger("CraftId", 0);

      // Display the new product and refresh in the animation states
      _animator.SetInteger("SecondaryItemId", CellMessage.BaseCell.secondaryItemId);

      return true;
    }

    void OnStorageFullViewDismiss()
    {
      _storageFullViewController = null;
    }
  }
}
