/*
 * Drives the persistent HUD: creates its root view, feeds HUDView every value it displays, and
 * opens the dialogs its buttons request. Once the view exists, HUDView.Configure is re-run
 * whenever the HUD stack changes, user info changes, or a quest starts or progresses, so every
 * refresh reads current data. The top of the HUD stack decides Idle-only behaviour: the quest
 * arrow shows only in Idle and the attached views are hidden outside it. Dismissal resets the
 * stack and removes the listeners added when the view was shown.
 */
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Quests;
using Belsavel.Actions;
using Belsavel.Social;
using Belsavel.CellBoard;

namespace Belsavel.Game
{
    /**
     * We present the HUD differently, so it is NOT a subclass of ViewController.
     **/
    public class HUDViewController: IViewEventSubscriber, IViewDismissSubscriber
    {

        private HUDView _hudView;
        /// <summary>
        /// Non-null only while the attached views are hidden; its presence stops
        /// UpdateHUDViewManager from hiding them twice.
        /// </summary>
        private GameActionSetCanvasGroupProperties _hideViewManagerAction;

        /// <summary>
        /// Fetched from QuestUIManager on every access rather than held here.
        /// </summary>
        public QuestArrowModel QuestArrowModel
        {
            get { return QuestUIManager.Instance.QuestArrowModel; }
        }

        public QuestArrowModel.QuestStatus QuestStatus
        {
            get { return QuestArrowModel.CurrentQuestStatus; }
        }

        public static void Present(HUDViewController controller, System.Action onViewShownCallback = null)
        {
            // Replaces a null callback with an empty delegate so the creation callback can invoke
            // it unconditionally.
            onViewShownCallback = onViewShownCallback ?? delegate () {};

            controller.ShowView(onViewShownCallback);
        }

        private void ShowView(System.Action onViewShownCallback)
        {
            ViewManagerRegistry.MainViewManager.Create<RootView>("HUDRootView", (RootView rootView) =>
                {
                    // Seeds the stack with Idle before Configure, because Configure reads
                    // CurrentState for the animator trigger, the quest arrow and the view hiding.
                    HUDStack.Instance.Initialize(HUDStack.State.Idle);

                    _hudView = rootView.GetComponent<HUDView>();
                    _hudView.Configure(this);

                    // Listeners are added only after _hudView is assigned and configured, since
                    // every handler calls _hudView.Configure.
                    AddListeners();

                    rootView.SubscribeToViewEvents(this);
                    // ViewManager will ensure the view lasts for the major scene transition
                    rootView.ReplaceRoot();
                    onViewShownCallback();
                });
        }

        #region IViewDismissSubscriber

        public void OnViewDismiss(UnityEngine.GameObject view)
        {
            // Skips the reset when the HUDStack instance is null, then drops every listener and
            // this view subscription.
            if (HUDStack.Instance != null)
            {
                HUDStack.Instance.Reset();
            }
            RemoveListeners();
            view.GetComponent<RootView>().UnsubscribeToViewEvents(this);
        }

        #endregion

        private void AddListeners()
        {
            HUDStack.Instance.OnStackChanged += OnStackChanged;
            UserInfo.OnUserInfoChanged += OnUserInfoChanged;
            QuestManager.OnQuestTaskProgress += OnQuestProgress;
            QuestManager.OnQuestStarted += OnQuestStarted;
            AndroidBackButtonManager.Instance.AndroidBackButtonPressedStack += OnAndroidBackButtonPressed;
        }

        /// <summary>
        /// Mirrors AddListeners; the two singleton instances are null-checked, while the static
        /// UserInfo and QuestManager events need no instance.
        /// </summary>
        private void RemoveListeners()
        {
            if (HUDStack.Instance != null)
            {
                HUDStack.Instance.OnStackChanged -= OnStackChanged;
            }
            if (AndroidBackButtonManager.Instance != null)
            {
                AndroidBackButtonManager.Instance.AndroidBackButtonPressedStack -= OnAndroidBackButtonPressed;
            }
            UserInfo.OnUserInfoChanged -= OnUserInfoChanged;
            QuestManager.OnQuestTaskProgress -= OnQuestProgress;
            QuestManager.OnQuestStarted -= OnQuestStarted;
        }

        public void OnQuestProgress(IQuestTask task)
        {
            // The model is updated before Configure so the arrow reflects the new progress.
            QuestArrowModel.OnQuestProgress(task);
            _hudView.Configure(this);
        }

        public void OnQuestStarted(IQuest quest)
        {
            QuestArrowModel.OnQuestStarted(quest);
            _hudView.Configure(this);
        }

        public bool ShouldShowQuestArrow()
        {
            // Both conditions are needed: in Social the arrow stays hidden even with a new quest,
            // and in Idle it still needs a status other than None.
            return InIdleState() && QuestArrowModel.CurrentQuestStatus != QuestArrowModel.QuestStatus.None;
        }

        public void OnArrowCompletePlaying()
        {
            // After the tween, the model is cleared and the next Configure reads its status
            // afresh.
            QuestArrowModel.Clear();
        }

        private bool InIdleState()
        {
            // Compares by reference, which works because State instances exist only as HUDStack's
            // static fields.
            return HUDStack.Instance.CurrentState == HUDStack.State.Idle;
        }

        public void UpdateHUDViewManager(UnityEngine.GameObject[] views)
        {
            // Example: pushing Social triggers Configure, which lands here not in Idle; the action
            // is built once, sets alpha 0 and turns interaction off. Further Configure calls while
            // not Idle keep that action and ignore the new views. Popping back to Idle undoes it
            // and clears the field, so the next departure from Idle builds a fresh action.
            if (!InIdleState())
            {
                if (_hideViewManagerAction == null)
                {
                    _hideViewManagerAction = new GameActionSetCanvasGroupProperties(views);
                    _hideViewManagerAction.alpha = 0;
                    _hideViewManagerAction.interactable = false;
                    _hideViewManagerAction.Execute();
                }
            }
            else if (_hideViewManagerAction != null)
            {
                _hideViewManagerAction.Undo();
                _hideViewManagerAction = null;
            }
        }

        public void OnStackChanged(ListenerStackActionType action, int index)
        {
            // Any push, pop or removal triggers a full HUD refresh; the action and index are not
            // used.
            _hudView.Configure(this);
        }

        public void OnUserInfoChanged(UserInfo.UserInfoKeyType keyUpdated)
        {
            // This is called when a value is updated in the backend (e.g. Coins)
            _hudView.Configure(this);
        }

        private void OnAndroidBackButtonPressed()
        {
            // The Quit button calls Application.Quit directly.
            var popup = new MessageViewController("Oh No!!!", "Do you REALLY want to quit?", "MessageDialog", "Quit", null, UnityEngine.Application.Quit );
            MessageViewController.Present(popup, ViewPresentation.Immediate);
        }

        #region Presentation

        public void OpenSettingsDialog()
        {
            SettingsViewController controller = new SettingsViewController();
            SettingsViewController.Present(controller, ViewPresentation.Immediate);
        }

        public void OpenNeighborDialog()
        {
            SocialComingSoonViewController controller = new SocialComingSoonViewController();
            SocialComingSoonViewController.Present(controller, ViewPresentation.Immediate);
        }

        public void OpenSocialDialog()
        {
            // Connected players get the social dialog; others get the login dialog.
            if( FacebookHelper.Instance.IsConnected )
            {
                SocialViewController controller = new SocialViewController();
                SocialViewController.Present(controller, ViewPresentation.Immediate);
            }
            else
            {
                FBLoginViewController controller = new FBLoginViewController();
                FBLoginViewController.Present(controller, ViewPresentation.Immediate);
            }
        }

        public void OpenShopDialog()
        {
            ShopViewController controller = new ShopViewController(0, 0, false);
            ShopViewController.Present(controller, ViewPresentation.Immediate);
        }

        public void OpenCoinShopDialog()
        {
            // Both currency shops share the HomeFavorButtonMinLevel gate; below it a locked
            // message is built from the store name and the required level.
            if (UserInfo.Instance.Level >= AppConstants.Instance.HomeFavorButtonMinLevel)
            {
                var controller = new CurrencyShopViewController();
                controller.openToGems = false;
                
                CurrencyShopViewController.Present(controller, ViewPresentation.Immediate);
            }
            else
            {
                var message = string.Format(AppSharedStrings.ItemLockedMessageFormat, AppSharedStrings.CoinStore, AppConstants.Instance.HomeFavorButtonMinLevel);
                MessageViewController controller = new MessageViewController(AppSharedStrings.FailMessageTitle, message);
                MessageViewController.Present(controller, ViewPresentation.Immediate);
            }
        }

        public void OpenGemShopDialog()
        {
            if (UserInfo.Instance.Level >= AppConstants.Instance.HomeFavorButtonMinLevel)
            {
                var controller = new CurrencyShopViewController();
                controller.openToGems = true;
                
                CurrencyShopViewController.Present(controller, ViewPresentation.Immediate);
            }
            else
            {
                var message = string.Format(AppSharedStrings.ItemLockedMessageFormat, AppSharedStrings.GemStore, AppConstants.Instance.HomeFavorButtonMinLevel);
                MessageViewController controller = new MessageViewController(AppSharedStrings.FailMessageTitle, message);
                MessageViewController.Present(controller, ViewPresentation.Immediate);
            }
        }

        public void OpenQuestDialog()
        {
            var quests = VisibleQuestList.Instance.QuestList;
            // With no visible quests a message is shown instead of the quest list.
            if (quests.Count > 0)
            {
                QuestUIManager.Instance.PresentQuestViewController(-1);
            }
            else
            {
                MessageViewController presentation = new MessageViewController("Congratulations!", "You have nothing on your to-do list! Relax and enjoy yourself.");
                MessageViewController.Present(presentation, ViewPresentation.Immediate);
            }
        }

        public void OpenGrocerDialog()
        {
            GrocerInventoryModel grocerInventoryState = new GrocerInventoryModel();
            // The same model instance is passed as both constructor arguments.
            GrocerViewController controller = new GrocerViewController(grocerInventoryState, grocerInventoryState);
            GrocerViewController.Present(controller, ViewPresentation.Immediate);
        }

        public void OpenStarRatingDialog()
        {
            var controller = new StarRatingViewController();
            StarRatingViewController.Present(controller, ViewPresentation.Immediate);
        }

        #endregion

        #region Model

        public int GetCashAmount()
        {
            return UserInfo.Instance.Cash;
        }

        public int GetFavorAmount()
        {
            return UserInfo.Instance.FavorAmount;
        }

        public int GetExperience()
        {
            return UserInfo.Instance.Experience;
        }

        public float GetExpProgress()
        {
            // Turns current level and experience into the value the progress slider shows.
            return LevelScheduleManager.Instance.GetExperiencePercentage(GetLevel(), GetExperience());
        }

        public int GetSocialAmount()
        {
            // Social points are measured as board storage space used by the configured social
            // points item.
            return BoardStorageManager.Instance.GetCurrentSpaceUsedByItem(AppConstants.Instance.SocialPointsItemId);
        }

        public int GetSocialMax()
        {
            return AppConstants.Instance.SocialPointsCap;
        }
        public int GetLevel()
        {
            return UserInfo.Instance.Level;
        }

        public string GetCurrentState()
        {
            // The state's name, which HUDView uses as an animator trigger.
            return HUDStack.Instance.CurrentState.ToString();
        }

        public int GetUnviewedUnlockedItems ()
        {
            var numUnviewed = 0;
            // Starts at slot 1, so slot 0 is never counted; e.g. with 4 slots only slots 1 to 3
            // are scanned, and with 0 or 1 slot the result is 0.
            for ( var i = 1; i < AppCategorySlotList.Instance.CategorySlots.Count; i ++ )
            {
                foreach ( var item in AppCategorySlotList.Instance.GetShopItemsForCategorySlot( i ) )
                {
                  if ( item.IsNewInStore )
                  {
                      numUnviewed ++;
                  }
                }
            }
            return numUnviewed;
        }

        #endregion
    }
}
