/*
 * Game logic for a counter cell that holds cooked servings until they are served, fertilized or
 * discarded. Orders live in a spice queue stored on the cell's AppCellInfo, with spiced orders
 * kept at the front. TotalOrderQuantity sums that queue, and the animator's ServingCount and the
 * displayed food model are refreshed from it after each change. Each action sends its change event
 * before it alters the queue, so the event sees the pre-action state. The counter registers with
 * CookingProductManager for its lifetime so lookups can find it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Mathf       = UnityEngine.Mathf;
using Vector3     = UnityEngine.Vector3;
using Debug       = System.Diagnostics.Debug;

using Belsavel.Shop;
using Belsavel.Core;
using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using Belsavel.Core.ChangeEvents;
using Belsavel.Game.ChangeEvents;

namespace Belsavel.Game
{
    [RequireComponent(typeof(Belsavel.CellBoard.Cell))]
    public class CounterCellBehaviour : MonoBehaviour
    {
        /// <summary>
        /// The name of the animator state machine associated with counter.
        /// </summary>
        const string ANIMATOR_STATE_MACHINE_NAME = "CounterStateMachine";

        /// <summary>
        /// The food model, the instantiator that creates it and its anchor are all cleaned up or
        /// replaced through UpdateFood and OnDestroy.
        /// </summary>
        AppCell _cell;
        GameObject _food;
		Items.ItemInstantiator _instantiator;
        Transform _foodAnchor;
        Animator _animator;
        IDisposable _counterUnsubscriber;
        
        [DisableInspectorOnPlay]
        public NPCWaypoint foodPickupWaypoint;
        
        /// <summary>
        /// Servings per favor point used when no schedule entry applies to the user's level.
        /// </summary>
        int _kDefaultServingsPerGemRatio = 40;

        #region MonoBehaviour methods
        /// <summary>
        /// _cell must be set before SetupAnimator, because TotalOrderQuantity reads the queue from
        /// the cell's info.
        /// </summary>
        void Awake()
        {
            _cell = gameObject.GetRequiredComponent<AppCell>();
            _cell.CellItemLoaded += OnCellItemLoaded;

            // The handle is disposed in OnDestroy, which takes the counter out of
            // CookingProductManager's list.
            _counterUnsubscriber = CookingProductManager.Instance.RegisterCounter(this);

            SetupAnimator();
            SetupWaypoint();
        }

        void SetupAnimator()
        {
            _animator = gameObject.GetOrAddComponent<Animator>();
            // Instantiating gives each counter its own copy of the loaded controller.
            _animator.runtimeAnimatorController = Instantiate(Resources.Load<RuntimeAnimatorController>(ANIMATOR_STATE_MACHINE_NAME));
            _animator.SetInteger("ServingCount", TotalOrderQuantity);
        }

        void SetupWaypoint()
        {
            foodPickupWaypoint = NPCWaypoint.MakeWaypointOfType(NPCWaypointType.Counter, "CounterWaypoint", transform);

            // The model's forward points away from the counter, so the waypoint is turned around.
            foodPickupWaypoint.transform.localPosition = Vector3.forward * 1f;
            // The waypoint sits one unit along the counter's local forward and faces back toward
            // it.
            foodPickupWaypoint.transform.localRotation = Quaternion.Euler(Vector3.up * 180f);
        }

        /// <summary>
        /// The food anchor comes from the loaded item's transform reference, falling back to the
        /// cell pivot. UpdateFood does nothing until an anchor exists, so this is the first point
        /// at which food can appear.
        /// </summary>
        void OnCellItemLoaded(Cell cell)
        {
            Transform foodAnchorTransform = TransformHolder.GetTransformReference(_cell.item.gameObject);

            if(foodAnchorTransform != null)
            {
                _foodAnchor = foodAnchorTransform;
            }   
            else
            {
                _foodAnchor = _cell.pivot;
            }

            UpdateFood();
        }

        void OnDestroy()
        {
            if(_food != null)
            {
                Destroy(_food);
                _food = null;
            }

            if (_cell != null)
            {
                _cell.CellItemLoaded -= OnCellItemLoaded;
            }

			// The instantiator is a component that UpdateFood adds, so it is destroyed along with
			// the counter.
			if(_instantiator)
			{
				Destroy(_instantiator);
				_instantiator = null;
			}
            _counterUnsubscriber.Dispose();
        }
        #endregion

        #region Animator methods
        /// <summary>
        /// Runs after every change to the queue so the animator's ServingCount matches
        /// TotalOrderQuantity.
        /// </summary>
        void UpdateState()
        {
            _animator.SetInteger("ServingCount", TotalOrderQuantity);
        }
        #endregion

        #region Business logic
        /// <summary>
        /// An empty counter accepts any food, and a busy one accepts more only of the food it
        /// already holds. For example, a counter holding item 7 accepts 7 but rejects 9 until it is
        /// emptied.
        /// </summary>
        public bool CanCollectFood(int foodItemId)
        {
            if (IsCounterFree)
            {
                return true;
            }

            if (SecondaryItemId == foodItemId)
            {
                return true;
            }

            return false;
        }
        
        public bool CollectFood(int foodItemId, int amount, int spiceId)
        {
            if (!CanCollectFood(foodItemId))
            {
                return false;
            }

            // The order is queued before SecondaryItemId is set, so the food model that the setter
            // creates is shown for a counter that already has servings.
            AddToSpiceQueue(amount, spiceId);
            SecondaryItemId = foodItemId;
            UpdateState();

            return true;
        }

        /// <summary>
        /// Spiced orders go to the front and plain ones (spiceId 0) to the back, so spiced servings
        /// are served and priced first.
        /// </summary>
        void AddToSpiceQueue(int quantity, int spiceId)
        {
            var order = new SpicedOrderMessage(spiceId, quantity);

            if (spiceId == 0)
            {
                SpiceQueue.Add(order);
            }
            else
            {
                SpiceQueue.Insert(0, order);
            }
        }

        public bool CanServeFood(int quantity)
        {
            return TotalOrderQuantity >= quantity;
        }

        /// <summary>
        /// Consumes servings from the front of the queue. Example: queue [spiced 3, plain 5],
        /// serving 4: the first order is not larger than 4, so it is popped and 1 remains needed;
        /// the plain order's 5 is larger, so it drops to 4. The queue ends as [plain 4].
        /// </summary>
        public bool ServeFood(int quantityNeeded)
        {
            if (!CanServeFood(quantityNeeded))
            {
                return false;
            }

            // Income and the event are taken before the queue changes, because
            // IncomeFromServingQuantity prices the front orders that are about to be removed.
            int income = IncomeFromServingQuantity(quantityNeeded);

            SendServeFoodChangeEvent(income, quantityNeeded);

            int spicesPopped = 0;

            foreach (var spiceOrder in SpiceQueue)
            {
                // Changing an element's quantity inside the foreach is allowed; only RemoveRange
                // after the loop changes the list itself.
                if (spiceOrder.quantity > quantityNeeded)
                {
                    spiceOrder.quantity -= quantityNeeded;
                    break;
                }

                quantityNeeded -= spiceOrder.quantity;
                spicesPopped++;
            }

            SpiceQueue.RemoveRange(0, spicesPopped);

            // Once the last serving is gone, the food id is cleared, which also removes the model
            // through the setter.
            if (TotalOrderQuantity == 0)
            {
                SecondaryItemId = 0;
            }

            UpdateState();

            return true;
        }

        public bool CanFertilize()
        {
            var cost = FertilizeCost();
            return CanFertilizeWithCost(cost);
        }

        /// <summary>
        /// Takes the cost as a parameter so that Fertilize checks and spends the same computed
        /// value.
        /// </summary>
        bool CanFertilizeWithCost(int cost)
        {
            if (TotalOrderQuantity <= 0)
            {
                return false;
            }

            if (!CurrencyManager.Instance.CheckIfUserCanAfford(cost, CurrencyManager.CurrencyType.FAVORPOINTS))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Picks the schedule entry with the highest level requirement that does not exceed the
        /// user's level, then charges the queued servings divided by that ratio, rounded up.
        /// Example: schedule {0:40, 10:20}, level 12: the ratio is 20, and 45 servings cost
        /// ceil(2.25) = 3. With a null schedule or no qualifying level, the ratio is 40.
        /// </summary>
        public int FertilizeCost()
        {
            var userLevel = UserInfo.Instance.Level;
            
            int greatestLevel = -1;
            var servingsPerGemSchedule = AppConstants.Instance.ServingsPerGemSchedule;
            if (servingsPerGemSchedule != null)
            {
                foreach (var pair in servingsPerGemSchedule)
                {
                    var levelRequirement = pair.Key;
                    if (userLevel >= levelRequirement && greatestLevel < levelRequirement)
                    {
                        greatestLevel = levelRequirement;
                    }
                }
            }

            int servingsPerGemRatio = _kDefaultServingsPerGemRatio;
            if (greatestLevel >= 0)
            {
                servingsPerGemSchedule.TryGetValue(greatestLevel, out servingsPerGemRatio);
            }
            
            // Guard against a zero ratio.
            if (servingsPerGemRatio == 0)
            {
                servingsPerGemRatio = 1;
            }

            // An empty counter costs 0, but CanFertilizeWithCost still rejects it because nothing
            // is queued.
            return (int)Math.Ceiling((double) TotalOrderQuantity / servingsPerGemRatio);
        }

        /// <summary>
        /// Trades favor points for the cash that all queued servings would earn, then empties the
        /// counter.
        /// </summary>
        public bool Fertilize()
        {
            var cost = FertilizeCost();

            if (!CanFertilizeWithCost(cost))
            {
                return false;
            }

            SendFertilizeServingChangeEvent(cost);
            
            CurrencyManager.Instance.SpendCurrency(cost, CurrencyManager.CurrencyType.FAVORPOINTS);

            // Must run before ClearQueue, which empties the queue and zeroes the food id, and
            // would make the income 0.
            var income = IncomeFromServingQuantity();

            CurrencyManager.Instance.AddCurrency(income, CurrencyManager.CurrencyType.CASH);

            ClearQueue();

            return true;
        }

        /**
         * Compute the income for serving the current count of food on the counter.
         */
        public int IncomeFromServingQuantity()
        {
            return IncomeFromServingQuantity(TotalOrderQuantity);
        }

        /**
         * Compute the income for serving the quantity of food on the counter.
         */
        public int IncomeFromServingQuantity(int quantity)
        {
            AppItemMessage secondaryItem = GetSecondaryItem();
            
            if (secondaryItem == null)
            {
                return 0;
            }

            quantity = Math.Min(TotalOrderQuantity, quantity);

            // A base quantity of 0 yields no income instead of dividing by zero.
            if (secondaryItem.BaseItem.quantity == 0)
            {
                return 0;
            }

            int income = (int)(Mathf.Floor(secondaryItem.CellBoardItem.income / secondaryItem.BaseItem.quantity) * quantity);

            foreach (var spice in SpiceQueue)
            {
                int amount = Math.Min(quantity, spice.quantity);

                AppItemMessage spiceItem = Singleton<AppItemList>.Instance.LoadById(spice.spiceId);
                if (spiceItem != null)
                {
                    income += spiceItem.CellBoardItem.income * amount;
                }

                quantity -= amount;

                if (quantity <= 0)
                {
                    break;
                }
            }

            return income;
        }

        public bool CanDiscard()
        {
            return TotalOrderQuantity > 0;
        }

        /// <summary>
        /// Unlike Fertilize, discarding moves no currency; it only sends the event and empties the
        /// counter.
        /// </summary>
        public bool Discard()
        {
            if (!CanDiscard())
            {
                return false;
            }

            SendDiscardServingChangeEvent();

            ClearQueue();

            return true;
        }

        /// <summary>
        /// UpdateFood is called explicitly because the SecondaryItemId setter calls it only when
        /// the id actually changes.
        /// </summary>
        void ClearQueue()
        {
            SpiceQueue.Clear();
            SecondaryItemId = 0;
            UpdateState();
            UpdateFood();
        }

        void SendServeFoodChangeEvent(int income, int quantity)
        {
            var changeEvent = new ServeFoodChangeEventMessage(income, quantity, SecondaryItemId, _cell.CellId);
            ChangeEventController.Instance.AddChangeEvent(changeEvent);
        }

        void SendDiscardServingChangeEvent()
        {
            var changeEvent = new DiscardServingCraftChangeEventMessage(_cell.CellId);
            ChangeEventController.Instance.AddChangeEvent(changeEvent);
        }

        void SendFertilizeServingChangeEvent(int cost)
        {
            var changeEvent = new FertilizeServingCraftChangeEventMessage(cost, _cell.CellId);
            ChangeEventController.Instance.AddChangeEvent(changeEvent);
        }
        #endregion

        /// <summary>
        /// Destroys any current model and requests a new one for the held food. If the counter has
        /// no food by the time the instantiation callback runs, the new object is destroyed instead
        /// of being shown.
        /// </summary>
        void UpdateFood()
        {
            if(_foodAnchor == null)
            {
                return;
            }
            
            if(_food != null)
            {
                Destroy(_food);
                _food = null;
            }

            if (SecondaryItemId != 0)
            {
                _instantiator = gameObject.GetOrAddComponent<Items.ItemInstantiator>();

                _instantiator.InstantiateItem(SecondaryItemId, 
                (GameObject newObject) =>
                {
                    if (SecondaryItemId == 0)
                    {
                        Destroy(newObject);
                        return;
                    }
                    
                    _food = newObject;

                    newObject.transform.SetParent(_foodAnchor);
                    newObject.transform.localPosition = Vector3.zero;
                });
            }
        }

        /// <summary>
        /// Created on first access and stored on the cell's info, so the queue stays with the cell
        /// data rather than this component.
        /// </summary>
        public List<SpicedOrderMessage> SpiceQueue
        {
            get
            {
                if (_cell.AppCellInfo.spiceQueue == null)
                {
                    _cell.AppCellInfo.spiceQueue = new List<SpicedOrderMessage>();
                }

                return _cell.AppCellInfo.spiceQueue;
            }
        }

        public int SecondaryItemId
        {
            get
            {
                return _cell.AppCellInfo.BaseCell.secondaryItemId;
            }

            // Writes only on change, and each change rebuilds the displayed food.
            set
            {
                if (_cell.AppCellInfo.BaseCell.secondaryItemId != value)
                {
                    _cell.AppCellInfo.BaseCell.secondaryItemId = value;
                    UpdateFood();
                }
            }
        }

        /// <summary>
        /// Recomputed by summing the queue on every read; an empty queue gives 0.
        /// </summary>
        public int TotalOrderQuantity
        {
            get
            {
                var totalQuantity = 0;

                foreach (var spice in SpiceQueue)
                {
                    totalQuantity += spice.quantity;
                }

                return totalQuantity;
            }
        }

        public bool IsCounterFree
        {
            get
            {
                return TotalOrderQuantity == 0;
            }
        }

        public bool HasSpiceFood
        {
            get
            {
                return FistSpiceId != 0;
            }
        }

        /// <summary>
        /// Because AddToSpiceQueue puts spiced orders at the front, a nonzero first id means spiced
        /// servings remain in a queue built that way.
        /// </summary>
        public int FistSpiceId
        {
            get
            {
                if (SpiceQueue.IsEmpty())
                {
                    return 0;
                }

                return SpiceQueue.GetFirst().spiceId;
            }
        }

        public ulong CellId
        {
            get
            {
                return _cell.CellId;
            }
        }

        public AppItemMessage GetSecondaryItem()
        {
            return AppItemMessage.LoadById(SecondaryItemId);
        }
    }
}
