/*
 * Binds a quest's giver image, name and flavor text to the quest dialog. When the dialog begins to
 * show, it hands its list, task and reward containers to the controller, which builds their
 * controllers. It registers itself with a show/hide helper on Awake and unregisters on destroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Quests;
using Belsavel.Rewards;

namespace Belsavel.Game
{
    public class QuestView : MonoBehaviour, IConfigurable<QuestViewConfig>, IViewEventSubscriber, IViewShowBeginSubscriber
    {
        [SerializeField]
        private QuestListCollectionView _listCollectionView;
        [SerializeField]
        private QuestTaskCollectionView _taskCollectionView;
        [SerializeField]
        private GameObject _questRewardsContainer;

        [SerializeField]
        private Image _questGiverImage;
        [SerializeField]
        private FontController _questNameLabel;
        [SerializeField]
        private FontController _questFlavorLabel;

        private QuestViewController _controller;

        void Awake()
        {
            this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
        }
        void OnDestroy()
        {
            this.GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }

        #region IConfigurable
        public void Configure(QuestViewConfig config)
        {
            // The controller must be set here before the show begins, since OnViewShowBegin calls
            // into it.
            _controller = config.controller;

            _questGiverImage.AsyncLoadSprite(config.questGiverImagePath);
            _questNameLabel.text = config.questName;
            _questFlavorLabel.text = config.flavorText;
        }
        #endregion

        #region IViewEventSubscriber
        public void OnViewShowBegin(GameObject view)
        {
            _controller.PresentListCollectionViewController(_listCollectionView);
            _controller.PresentTaskCollectionViewController(_taskCollectionView);
            // Reward views are created under this container by the controller's pool.
            _controller.PresentRewardViewControllers(_questRewardsContainer);
        }
        #endregion
    }
}
