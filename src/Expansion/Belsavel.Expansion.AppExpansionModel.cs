/*
 * Models one expansion for the app. Starting it is gated on the parts listed by the quest that
 * unlocks it, and new user expansions begin in the NeedClick state. The expansion is committed
 * when that quest completes, and the model handles the tap-to-finish and buy-all-parts flows. The
 * constructor subscribes to the static QuestManager.OnQuestComplete, so CleanUp must run to detach
 * the handler. The part list is built lazily from the quest's tasks and cached in _partsNeeded;
 * Reset clears the cache so the next read rebuilds it.
 */
namespace Belsavel.Expansion
{
    using Belsavel.CellBoard;
    using Belsavel.Core;
    using Belsavel.CellBoard.ChangeEvents;
    using Belsavel.Core.ChangeEvents;
    using Belsavel.Events;
    using Belsavel.Game;
    using Belsavel.Game.ChangeEvents;
    using Belsavel.Items;
    using Belsavel.Shop;
    using Belsavel.Quests;

    public class AppExpansionModel : ExpansionModel
    {
        private ConstructablePartList _partsNeeded;
        /// <summary>
        /// Starts as a NullQuest and is replaced in the constructor; QuestForExpansion itself
        /// returns a NullQuest when no quest matches.
        /// </summary>
        protected IQuest QuestMessage = new NullQuest();

        public AppExpansionModel(IExpansionMessage expansionMessage, IExpansionFeatureDatasource datasource) : 
               base(expansionMessage, datasource)
        {
            // Without CleanUp the static event keeps a reference to this model, and
            // HandleQuestComplete keeps firing.
            QuestManager.OnQuestComplete += HandleQuestComplete;
            // AppDatasource casts the datasource, so the datasource passed in must implement
            // IAppExpansionFeatureDatasource.
            QuestMessage = AppDatasource.QuestForExpansion(ExpansionId);
        }

        public override void CleanUp()
        {
            QuestManager.OnQuestComplete -= HandleQuestComplete;
        }

        public void Reset()
        {
            _partsNeeded = null;
        }

        public override bool CanStartUserExpansion()
        {
            if(!base.CanStartUserExpansion())
            {
                return false;
            }

            // Even when the base allows it, any part still needed blocks the start.
            if (ExpansionItems.NeedsParts)
            {
                return false;
            }

            return true;
        }

        public override void StartUserExpansion()
        {
            // Maturity is counted from now, e.g. maturity 3600 with Now 1000000 gives a mature
            // time of 1003600, in TimeUtils.Now units.
            long maturityTime = ExpansionMessage.maturity + TimeUtils.Now;
            _userExpansion = new UserExpansionMessage(ExpansionId, maturityTime);
            // Setup runs first so the message is already in NeedClick when the datasource receives
            // it.
            SetupNewUserExpansion(_userExpansion);
            _datasource.AddUserExpansion(_userExpansion);
        }

        protected void CommitUserExpansion()
        {
            AddExpansionChangeEventMessage changeEvent = new AddExpansionChangeEventMessage(ExpansionId, false);
            // Recovers the start time from the mature time, e.g. 1003600 - 3600 = 1000000.
            changeEvent.ChangeEventMessage.time = _userExpansion.matureTime - ExpansionMessage.maturity;

            ChangeEventController.Instance.AddChangeEvent(changeEvent);
            EventManager.BroadcastEvent(new ExpandBlockEvent(ExpansionId));
        }

        private void HandleQuestComplete(IQuest quest)
        {
            // Commits only for the quest whose reward unlocks this expansion; CommitUserExpansion
            // reads _userExpansion, so a user expansion must already exist.
            if (quest.GetData().rewardUnlockExpansionId == ExpansionId)
            {
                CommitUserExpansion();
            }
        }

        protected override void SetupNewUserExpansion(UserExpansionMessage newUserExpansion)
        {
            // Set before the base call so the base setup sees NeedClick.
            newUserExpansion.ExpansionState = UserExpansionMessage.UserExpansionState.NeedClick;
            base.SetupNewUserExpansion(newUserExpansion);
        }

        public ConstructablePartList ExpansionItems 
        {
            get 
            {
                if (_partsNeeded != null)
                {
                    return _partsNeeded;
                }

                _partsNeeded = new ConstructablePartList();

                // Only spend-inventory-items and spend-coins tasks contribute; all other task
                // types are ignored.
                foreach (var task in QuestMessage.Tasks)
                {
                    if (task.GetTaskType() == QuestTaskType.QuestTaskSpendInventoryItems)
                    {
                        var data = task.GetData();
                        var itemId = 0;
                        var numItems = data.value;
                        // The item comes from the first criterion only, e.g. value 5 with
                        // criteria[0].itemId 42 appends five of item 42; tasks with no criteria or
                        // item id 0 are skipped.
                        if (data.criteria.Length > 0)
                        {
                            itemId = data.criteria[0].itemId;
                        }
                        if (itemId > 0)
                        {
                            _partsNeeded.AppendPart(itemId, numItems);
                        }
                    }
                    if (task.GetTaskType() == QuestTaskType.QuestTaskSpendCoins)
                    { 
                        // Coin tasks become a CASH currency part whose amount is the task's value.
                        _partsNeeded.AppendCurrencyPart(CurrencyManager.CurrencyType.CASH, task.GetData().value);
                    }
                }
                
                return _partsNeeded;
            }
        }

        public int BuyAllMissingPartsFavorCost 
        {
            get { return ExpansionItems.BuyAllCost; }
        }

        public bool ExpansionNeedsClick
        {
            get
            {
                if (_userExpansion == null)
                {
                    // No user expansion means it has not started, which counts as still needing a
                    // click.
                    return true;
                }

                return _userExpansion.ExpansionState == UserExpansionMessage.UserExpansionState.NeedClick;
            }
        }

        public IAppExpansionFeatureDatasource AppDatasource
        {
            get
            {
                return (IAppExpansionFeatureDatasource)_datasource;
            }
        }

        private bool CanTapToFinishExpansion()
        {
            if (_userExpansion == null)
            {
                return false;
            }

            return _userExpansion.IsMature && _userExpansion.ExpansionState == UserExpansionMessage.UserExpansionState.NeedClick;
        }

        public bool TapToFinishExpansion()
        {
            if (!CanTapToFinishExpansion())
            {
                return false;
            }

            // The state is marked Complete before the change event is queued, so a second tap
            // fails the NeedClick check and returns false.
            _userExpansion.ExpansionState = UserExpansionMessage.UserExpansionState.Complete;

            ClickToFinishExpansionChangeEventMessage changeEvent = new ClickToFinishExpansionChangeEventMessage(ExpansionId);
            ChangeEventController.Instance.AddChangeEvent(changeEvent);

            return true;
        }
        public bool BuyAllMissingParts()
        {
            // Checks run in order: all parts unlocked, then whether the player can afford the
            // favor points; either failure returns false before anything changes.
            if (!ExpansionItems.AllPartsUnlocked)
            {
                return false;
            }

            int favorCost = BuyAllMissingPartsFavorCost;
            if (!CurrencyManager.Instance.CheckIfUserCanAfford(favorCost, CurrencyManager.CurrencyType.FAVORPOINTS))
            {
                return false;
            }

            // The buy-all event is built from the list before GrantAll runs, then the currency is
            // spent and the parts granted.
            BuyAllItemsChangeEventMessage buyAllChangeEvent = ExpansionItems.CreateBuyAllItemsChangeEventMessage(AppBuyAllItemsChangeEventSource.EXPANSION);
            ChangeEventController.Instance.AddChangeEvent(buyAllChangeEvent);
            CurrencyManager.Instance.SpendCurrency(favorCost, CurrencyManager.CurrencyType.FAVORPOINTS);
            ExpansionItems.GrantAll();

            return true;
        }
    }
}
