/*
 * Level-up dialog view. LevelUpViewController calls Configure before the dialog is shown.
 * Configure writes the current level and hides the rewards panel and its close button. It then
 * shows either the pastry box or the no-rewards button, depending on whether the level unlocks
 * items. When the dialog starts to show and the level has rewards, the controller fills the item
 * cells and the rewards panel is revealed through the "ShowRewards" animator trigger.
 */
using System;
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Belsavel.Game
{
    public class LevelUpView : MonoBehaviour, IConfigurable<LevelUpViewController>, IViewEventSubscriber, IViewShowBeginSubscriber
    {
        LevelUpViewController _controller;
        
#pragma warning disable 649
        [SerializeField]
        List<GameObject> _unlockedItemViews;
        
        [SerializeField]
        FontController _levelText;
        
        [SerializeField]
        GameObject _rewardsView;

        [SerializeField]
        GameObject _pastryBoxView;
        
        [SerializeField]
        Button _noRewardsButton;
        
        [SerializeField]
        Button _rewardsCloseButton;
#pragma warning restore 649

        void Awake()
        {
            // GetOrAddComponent makes sure the helper exists so OnViewShowBegin is delivered;
            // OnDestroy uses plain GetComponent and relies on the helper added here.
            this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
        }

        void OnDestroy()
        {
            GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }
        
        public void Configure(LevelUpViewController controller)
        {
            _controller = controller;

            // level number
            _levelText.text = _controller.GetCurrentLevel().ToString();
            _rewardsCloseButton.gameObject.SetActive(false);
            _rewardsView.SetActive(false);

            // With rewards, the rewards panel stays off here and only the pastry box shows until
            // the view begins to appear.
            if (_controller.GetLevelHasRewards())
            {
                _noRewardsButton.gameObject.SetActive(false);
                _pastryBoxView.SetActive(true);
            }
            else
            {
                _noRewardsButton.gameObject.SetActive(true);
                _rewardsView.SetActive(false);
                _pastryBoxView.SetActive(false);
            }
        }

        public void OnViewShowBegin(GameObject view)
        {
            // The reward check reads the same singleton state again, so it matches Configure only
            // if the user's level has not changed in between.
            if (_controller.GetLevelHasRewards())
            {
                _controller.PresentUnlockedItemViewControllers(_unlockedItemViews);
                // Calls the same handler a button would, so the rewards open automatically as the
                // view appears.
                OnShowRewardsPressed();
            }
        }
        
        
        //////////////////////////////////////////////////////////////////////////
        // Event Handling

        public void OnClosePressed()
        {
            _controller.CloseDialog();
        }

        public void OnShowRewardsPressed()
        {
            _rewardsView.SetActive(true);
            // Needs an Animator on this object whose controller has a "ShowRewards" trigger
            // parameter.
            GetComponent<Animator>().SetTrigger("ShowRewards");

            _rewardsCloseButton.gameObject.SetActive(true);
        }
    }
}
