/*
 * Shows the quest-complete slider for one QuestCompleteViewController. Configure fills the title
 * and the quest image, and shows the special reward thumbnail only when the quest has an item
 * reward. When the show begins, the view builds the reward grid and starts a coroutine that closes
 * the slider after the serialized delay; the close button closes it at once. On dismiss the
 * controller reference is dropped.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class QuestCompleteView : MonoBehaviour, IConfigurable<QuestCompleteViewController>, IViewEventSubscriber,IViewShowBeginSubscriber, IViewDismissSubscriber
	{
        [SerializeField]
		private float _dismissDelay;
        [SerializeField]
		private FontController _nameLabel;
        [SerializeField]
		private Image _guideImage;
        [SerializeField]
		private QuestCompleteCollectionView _collectionView;
		
        [SerializeField]
		private GameObject _specialRewardContainer;
        [SerializeField]
		private Image _specialRewardImage;
		
		private QuestCompleteViewController _controller;

		void Awake()
		{
			// Subscribing in Awake and unsubscribing in OnDestroy ties the show and dismiss
			// callbacks to this object's lifetime.
			this.GetRequiredComponent<ViewShowHideHelper>().Subscribe(this);
		}

		void OnDestroy()
		{
			this.GetRequiredComponent<ViewShowHideHelper>().Unsubscribe(this);
		}

		public void Configure(QuestCompleteViewController data)
		{
			_controller = data;
			
			_nameLabel.text = _controller.QuestTitle;
			_guideImage.AsyncLoadSprite(_controller.QuestImage);
			
			if(_controller.RewardItemThumbnail != null)
			{
				_specialRewardContainer.SetActive(true);
				_specialRewardImage.AsyncLoadSprite(_controller.RewardItemThumbnail);
			}
			else
			{
				_specialRewardContainer.SetActive(false);
			}
		}

		public void OnViewShowBegin(GameObject view)
		{
			_controller.PresentCollectionViewController(_collectionView);
			StartCoroutine(DismissAfterDelay(_dismissDelay));
		}

		IEnumerator DismissAfterDelay(float delay)
		{
			yield return new WaitForSeconds(delay);
			_controller.CloseSlider();
		}

		public void OnViewDismiss(GameObject view)
		{
			_controller = null;
		}
		
		public void OnCloseClicked()
		{
			_controller.CloseSlider();
		}

	}
}
