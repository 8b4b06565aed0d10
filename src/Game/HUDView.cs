/*
 * Shows the persistent HUD: currency, level and experience readouts, a social counter, a new-item
 * badge and a quest arrow, with button handlers that forward to HUDViewController. Configure is
 * the entry point and is called again on every stack, user-info or quest change; each call
 * re-reads all values from the controller and re-applies the animator trigger, so the view keeps
 * no state beyond the active arrow. Awake must run before Configure because the animator adapter
 * it triggers is created there.
 */
using UnityEngine;
using UnityEngine.UI;

using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{

    // The is the HUD that is persistent throughout the app.
    public class HUDView : MonoBehaviour, IConfigurable<HUDViewController>
    {

        private HUDViewController _controller;

        [SerializeField]
        private FontController _coinLabel;

        [SerializeField]
        private FontController _gemLabel;

        [SerializeField]
        private FontController _socialLabel;

        [SerializeField]
        private FontController _levelLabel;

        [SerializeField]
        private FontController _expLabel;

        [SerializeField]
        private Slider _expProgressBar;

        [SerializeField]
        private TweenController _questArrowTweenController;

        [SerializeField]
        private GameObject _questProgressArrow;

        [SerializeField]
        private GameObject _questNewArrow;

        [SerializeField]
        private FontController _newItemLabel;

        [SerializeField]
        private ViewManager _hudViewMananger;

        /// <summary>
        /// The arrow currently shown, or null; OnArrowCompletePlaying clears it once the one-shot
        /// tween ends.
        /// </summary>
        private GameObject _activeQuestArrow;

        private AnimatorStateMachineAdapter _adapter = null;

        private void Awake()
        {
            _adapter = gameObject.GetOrAddComponent<AnimatorStateMachineAdapter>();
        }

        public void Configure(HUDViewController controller)
        {
            _controller = controller;

            RefreshCurrency();
            RefreshAnimationState();
            RefreshNewItemCount();
            RefreshHUDViewManager();
        }

        private void RefreshCurrency()
        {
            _coinLabel.text = _controller.GetCashAmount().ToString();
            _gemLabel.text = _controller.GetFavorAmount().ToString();
            _levelLabel.text = _controller.GetLevel().ToString();
            _expLabel.text = _controller.GetExperience().ToString();
            _expProgressBar.value = _controller.GetExpProgress();

            if (_socialLabel.gameObject.activeInHierarchy)
            {
                // Written as amount/max, e.g. 3 with a cap of 10 shows "3/10"; skipped while the
                // label is inactive in the hierarchy, leaving its old text.
                _socialLabel.text = _controller.GetSocialAmount() + "/" + _controller.GetSocialMax();
            }
        }

        private void RefreshAnimationState()
        {
            // The state name, e.g. "Social", is used directly as the animator trigger; an empty
            // name fires no trigger.
            var state = _controller.GetCurrentState();
            if (!string.IsNullOrEmpty(state))
            {
                _adapter.SetTrigger(state);
            }

            RefreshQuestArrow();
        }

        private void RefreshQuestArrow()
        {
            // Clean up our previous arrow if it was playing.
            if (_activeQuestArrow != null)
            {
                // Stops the tween and hides the previous arrow first, so switching between new and
                // in-progress never leaves both visible.
                _questArrowTweenController.Play = false;
                _activeQuestArrow.SetActive(false);
            }

            if (_controller.ShouldShowQuestArrow())
            {
                var questStatus = _controller.QuestStatus;
                switch(questStatus)
                {
                    case QuestArrowModel.QuestStatus.HasNew:
                        _activeQuestArrow = _questNewArrow;
                        break;
                    case QuestArrowModel.QuestStatus.InProgress:
                        _activeQuestArrow = _questProgressArrow;
                        break;
                    // Any other status picks no arrow, so nothing is shown or played.
                    default:
                        _activeQuestArrow = null;
                        break;
                }

                if (_activeQuestArrow != null)
                {
                    _activeQuestArrow.SetActive(true);
                    // When the one-shot ends, OnArrowCompletePlaying hides the arrow and has the
                    // controller clear the quest arrow model.
                    _questArrowTweenController.PlayOneShot(OnArrowCompletePlaying);
                }
            }
        }

        private void RefreshHUDViewManager()
        {
            // Hands every view attached to the HUD's view manager to the controller, which hides
            // them while the HUD is not Idle and restores them on return.
            _controller.UpdateHUDViewManager(_hudViewMananger.GetAttachedViews());
        }

        private void OnArrowCompletePlaying()
        {
            _questArrowTweenController.Play = false;
            if (_activeQuestArrow != null)
            {
                _activeQuestArrow.SetActive(false);
                _activeQuestArrow = null;
            }

            // Called last, so the model is cleared only after the arrow is hidden and forgotten.
            _controller.OnArrowCompletePlaying();
        }

        private void RefreshNewItemCount()
        {
            var unviewedCount = _controller.GetUnviewedUnlockedItems();

            // Toggles the label's parent object, so a count of 0 hides the whole badge instead of
            // showing "0".
            _newItemLabel.gameObject.transform.parent.gameObject.SetActive(unviewedCount != 0);

            // We don't want those RectTransform Off Anchor Errors.
            if (unviewedCount != 0)
            {
                _newItemLabel.text = unviewedCount.ToString();
            }
        }

        public void OnExpButtonPressed()
        {
            // Only logs; no dialog is opened.
            Debug.Log("OnExperienceButtonPressed");
        }

        public void OnCoinButtonPressed()
        {
            _controller.OpenCoinShopDialog();
        }

        public void OnGemButtonPressed()
        {
            _controller.OpenGemShopDialog();
        }

        public void OnQuickServeButtonPressed()
        {
            _controller.OpenSocialDialog();
        }

        public void OnNeighborButtonPressed()
        {
            _controller.OpenNeighborDialog();
        }

        public void OnSettingsButtonPressed()
        {
            _controller.OpenSettingsDialog();
        }
        public void OnShopButtonPressed()
        {
            _controller.OpenShopDialog();
        }
        public void OnQuestButtonPressed()
        {
            // Resets the arrow tween before the quest dialog opens.
            _questArrowTweenController.ResetController();
            _controller.OpenQuestDialog();
        }

        public void OnGrocerButtonPressed()
        {
            _controller.OpenGrocerDialog();
        }

        public void OnStarRatingButtonPressed()
        {
            _controller.OpenStarRatingDialog();
        }
    }
}
