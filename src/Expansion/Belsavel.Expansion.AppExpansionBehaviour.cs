/*
 * Serves as the app-level view of one expansion on the board. It builds an AppExpansionModel and
 * forwards taps, part purchases and completion to that model and to the listener. It also sets the
 * animator booleans "ExpansionFertilized" and "ExpansionPreview", which the expansion state
 * machine reads. The state machine behaviours call back into ShowExpansionSign, ShowExpansion,
 * HideExpansion and FinishExpansion as states are entered and left. It also supplies an
 * expansion-complete local notification while an expansion is running.
 */
namespace Belsavel.Expansion
{
    using Belsavel.CellBoard;
    using Belsavel.Core;
    using Belsavel.Game;
    using Belsavel.Items;
    using Belsavel.Shop;
    using System.Collections.Generic;
    using UnityEngine;

    public class AppExpansionBehaviour : ExpansionBehaviour, IAppNotificationDataSource
    {
        /// <summary>
        /// Hash of the full path of the state, which IsCurrentState compares against; it must match
        /// the state name in the animator controller, or IsReadyToFinishExpanding never returns
        /// true.
        /// </summary>
        protected static int kReadyToFinishExpandingState = Animator.StringToHash("Base Layer.Ready To Finish Expanding");

        protected override string AnimatorControllerName
        {
            get { return "BakeryExpansionStateMachine"; }
        }

        public AppExpansionModel AppExpansionModel
        {
            get { return (AppExpansionModel)ExpansionModel; }
        }

        public int ExpansionNumber
        {
            get { return ExpansionModel.NumUserExpansions; }
        }

        public ConstructablePartList ExpansionItems
        {
            get { return AppExpansionModel.ExpansionItems; }
        }

        public int BuyAllMissingPartsFavorCost
        {
            get { return AppExpansionModel.BuyAllMissingPartsFavorCost; }
        }

        private void Awake()
        {
            gameObject.GetOrAddComponent<CenterCameraOnSelect>();
        }

        protected override void LoadExpansionModel(IExpansionFeatureDatasource datasource)
        {
            // Creating the app-specific model here is what lets the AppExpansionModel accessor's
            // cast succeed; any other model type would make that cast throw InvalidCastException.
            ExpansionModel = new AppExpansionModel(ExpansionMessage, datasource);
        }

        public List<AppScheduleLocalNotification> GetScheduledNotification()
        {
            List<AppScheduleLocalNotification> notifications = new List<AppScheduleLocalNotification>();
            // When not expanding, the list comes back empty; otherwise it holds exactly one
            // notification.
            if (IsExpanding())
            {
                notifications.Add(
                    new AppScheduleLocalNotification(
                        notificationType: AppNotificationManager.AppNotificationType.EXPANSION_COMPLETE,
                        alertBodyTextKey: AppNotificationManager.AppNotificationPrefix.EXPANSION_COMPLETE,
                        fireOffset: (int)ExpansionModel.TimeLeft)
                );
            }

            return notifications;
        }

        public override void Setup(int expansionId, IExpansionFeatureDatasource datasource, IExpansionFeatureListener listener)
        {
            base.Setup(expansionId, datasource, listener);
            // Runs after base setup so the model is loaded; with no user expansion yet,
            // ExpansionNeedsClick is true and the flag is set false.
            _animator.SetBool("ExpansionFertilized", !AppExpansionModel.ExpansionNeedsClick);
        }

        public bool IsReadyToFinishExpanding()
        {
            return IsCurrentState(kReadyToFinishExpandingState);
        }

        public bool TapToFinishExpansion()
        {
            // The model refuses unless the expansion is mature and still waiting for a click, and
            // the animator flag is only raised on success; nothing here ever lowers it.
            bool expansionFinished = AppExpansionModel.TapToFinishExpansion();
            if (expansionFinished)
            {
                _animator.SetBool("ExpansionFertilized", true);
            }
            return expansionFinished;
        }

        public override bool ExpansionFertilize()
        {
            bool fertilized = base.ExpansionFertilize();
            if (fertilized)
            {
                // The tap result is ignored, so the return value reports only whether fertilizing
                // succeeded.
                TapToFinishExpansion();
            }

            return fertilized;
        }

        public void FinishExpansion()
        {
            // Passes the configured ground tile item id so the listener can lay the expansion's
            // ground block.
            _listener.FinishUserExpansion(_expansionId, AppConstants.Instance.ExpansionGroundTileItemId);
        }

        public void ShowPreview(bool showPreview)
        {
            _animator.SetBool("ExpansionPreview", showPreview);
        }

        public void ShowExpansionSign(bool showSign)
        {
            gameObject.GetRequiredComponent<MeshRenderer>().enabled = showSign;
        }

        public bool BuyMissingParts()
        {
            return AppExpansionModel.BuyAllMissingParts();
        }

        public void Reset()
        {
            AppExpansionModel.Reset();
        }

        public void ShowExpansion()
        {
            // Adds a new display on every call; HideExpansion removes only the first one it finds,
            // so calls must be paired.
            ExpansionProgressDisplay progressDisplay = gameObject.AddComponent<ExpansionProgressDisplay>();
            progressDisplay.ShowExpansionBlock(ExpansionModel);
        }

        public void HideExpansion()
        {
            ExpansionProgressDisplay progressDisplay = gameObject.GetComponent<ExpansionProgressDisplay>();
            // Unity's bool conversion treats a missing or destroyed component as false, so hiding
            // twice is harmless.
            if (progressDisplay)
            {
                progressDisplay.hideExpansionBlock(ExpansionModel);
                Destroy(progressDisplay);
            }
        }
    }
}
