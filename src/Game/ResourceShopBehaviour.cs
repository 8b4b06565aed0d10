/*
 * Runs a grocer cell's scene behaviour. Start gets the AppCell, creates a GrocerRepairModel,
 * subscribes to grocer orders for the cell, creates the GrocerInventoryModel and then sets the
 * Animator's starting state. Most public properties and the repair actions pass straight through
 * to the repair model. The repair callback moves the animator into the being-built state.
 * Notifications cover construction while the cell is being built and restocking otherwise.
 * OnDestroy releases the subscription and the repair callback, then removes the Animator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Events;
using Belsavel.CellBoard;
using Belsavel.Items;

namespace Belsavel.Game
{
    [RequireComponent(typeof(Belsavel.CellBoard.Cell))]
    public class ResourceShopBehaviour : MonoBehaviour, IAppNotificationDataSource
    {
        private AppCell _cell;
        
        /// <summary>
        /// Loaded from Resources by this name and instantiated, so each cell drives its own copy of
        /// the controller.
        /// </summary>
        private static string AnimatorControllerName { get { return "GrocerStateMachine"; } }

        private Animator _animator;

        /// <summary>
        /// These trigger names must match the parameter names in the loaded animator controller.
        /// </summary>
        private const string kIsLocked = "IsLocked";
        private const string kIsUnderConstructionState = "IsUnderConstruction";
        private const string kIsBeingBuilt = "IsBeingBuilt";
        private const string kIsFullyBuilt = "IsFullyBuilt";
        private const string kIsReadyForTapping = "IsReadyForTapping";

        private GrocerInventoryModel _grocerModel;
        public GrocerInventoryModel GrocerModel { get { return _grocerModel; } }
        
        /// <summary>
        /// Also selects the tap-ready state when negative and sets the construction notification's
        /// delay.
        /// </summary>
        public long TimeLeft { get { return _repairModel.TimeLeft; } } 
        public bool NeedsParts { get { return _repairModel.NeedsParts; } }
        public int BuyAllCost { get { return _repairModel.BuyAllCost; } }
        public ConstructablePartList PartsForRepair { get { return _repairModel.PartsForRepair; } } 
        public float RepairProgress { get { return _repairModel.TimeProgress; } } 
        public int ProratedFertilizeCost { get { return _repairModel.ProratedFertilizeCost; } }

        public ulong CellId      { get { return _cell.CellId; } }
        public int   ItemId      { get { return _cell.item.ItemId; } }
        public string  ItemName    { get { return _repairModel.ItemName; } }

        public string GuideThumbnail { get { return _repairModel.GuideThumbnail; } }
        public string GuideName { get { return _repairModel.GuideName; } }
        public string GuideJobName { get { return _repairModel.GuideJobName; } }

        public string LockedMessageHeader { get { return _repairModel.LockedMessageHeader; } }
        public string LockedMessage { get { return _repairModel.LockedMessage; } }

        public int MinLevel { get { return _repairModel.MinLevel; } }
        public int MinExpansion { get { return _repairModel.MinExpansion; } } 
        public int UserExpansionCount { get { return _repairModel.UserExpansionCount; } }

        public bool IsLevelRequirementMet { get { return _repairModel.IsLevelRequirementMet; } }
        public bool IsExpansionRequirementMet { get { return _repairModel.IsExpansionRequirementMet; } }
        public bool IsUnlocked { get { return _repairModel.IsUnlocked; } }

        private GrocerRepairModel _repairModel;

        /// <summary>
        /// Holds the grocer-order subscription made in Start; disposing it in OnDestroy ends that
        /// subscription.
        /// </summary>
        private IDisposable _grocerOrderUnsubscriber;

        public bool BuyAllParts()
        { 
            return _repairModel.BuyAllParts();
		}
		
		public bool RepairItem()
        {
            return _repairModel.RepairItem();
        }

        public bool FertilizeRepair() 
        {
            return _repairModel.FertilizeRepair();
        }

        public List<AppScheduleLocalNotification> GetScheduledNotification()
        {
            List<AppScheduleLocalNotification> schedules = new List<AppScheduleLocalNotification>();

            // A cell being built gets one construction notification; any other cell gets the
            // current grocer model's restock notifications.
            if (_cell.IsBeingBuilt()) 
            {   
                schedules.Add(new AppScheduleLocalNotification(
                    (int)AppLocalNotificationCategory.System,
                    LocalNotificationCategory.kConstruction,
                    (int)TimeLeft,
                    0, AppNotificationStringKeys.kGrocerConstructed, new object[]{ItemName} ));
            } 
            else 
            {
                schedules.AddRequiredRange(_grocerModel.CurrentGrocerModel.GetRestockingNotifications());
            }

            return schedules;
        }

        /// <summary>
        /// Queues the tap event, tells listeners the item is now owned, and moves the animator to
        /// fully built.
        /// </summary>
        public void TapToFinishBuilding()
        {
            //unlock from Tap (Free)
            var tapChangeEvent = new Game.ChangeEvents.TapOnConstructedCellChangeEventMessage(_cell.CellId,_cell.ItemId);
            Singleton<Core.ChangeEvents.ChangeEventController>.Instance.AddChangeEvent(tapChangeEvent);
            EventManager.BroadcastEvent(new UpdateHaveItemEvent(_cell.ItemId));
            _animator.SetTrigger(kIsFullyBuilt);
        }

        void Start()
        {
            _cell = this.gameObject.GetRequiredComponent<AppCell>();
            // Must be created before SetupStateMachine, which reads IsUnlocked and TimeLeft from
            // it.
            _repairModel = new GrocerRepairModel(_cell.CellId, _cell.item.ItemId);
            _repairModel.OnRepairDelegate += OnRepairDelegate;
			_grocerOrderUnsubscriber = GrocerInventoryModel.SubscribeGrocerOrder(_cell.CellId,_cell.item.ItemId);
			
			_grocerModel = new GrocerInventoryModel(_cell.CellId,_cell.ItemId);
            SetupStateMachine();
        }

        void OnDestroy()
        {
            // _repairModel is null when Start never ran, so there is nothing to release.
            if(_repairModel == null)
            {
                return;
            }
			if(_grocerOrderUnsubscriber != null)
			{
				_grocerOrderUnsubscriber.Dispose();
			}
            _repairModel.OnRepairDelegate -= OnRepairDelegate;
            _repairModel = null;
            CleanupStateMachine();
        }

        void OnRepairDelegate()
        {
            _animator.SetTrigger(kIsBeingBuilt);
        }

        /// <summary>
        /// GetOrAddComponent reuses an existing Animator. States are checked in priority order:
        /// locked, under construction, being built, ready for tapping, fully built.
        /// </summary>
        void SetupStateMachine()
        {
            _animator = this.gameObject.GetOrAddComponent<Animator>();
            _animator.runtimeAnimatorController = GameObject.Instantiate((RuntimeAnimatorController) Resources.Load(AnimatorControllerName));
            if(!_repairModel.IsUnlocked)
            {
                _animator.SetTrigger(kIsLocked);
            }
            else if(_cell.IsUnderConstruction())
            {
                _animator.SetTrigger(kIsUnderConstructionState);
            }
            else if(_cell.IsBeingBuilt())
            {
                _animator.SetTrigger(kIsBeingBuilt);
            }
            else if (this.TimeLeft < 0 && _cell.NeedsTap)
            {
                _animator.SetTrigger(kIsReadyForTapping);
            }
            else
            {
                _animator.SetTrigger(kIsFullyBuilt);
            }
            
        }
        /// <summary>
        /// Removes the Animator that SetupStateMachine added or reused.
        /// </summary>
        void CleanupStateMachine() 
        {
            this.gameObject.RemoveComponent<Animator>();
        }

        public void OnIsFullyBuilt() 
        {
        }

    }
}
