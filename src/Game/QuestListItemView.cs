/*
 * One cell of the quest list. Configure loads the quest icon and shows the new, limited-time,
 * featured and daily badges from the config and the quest's flags. For a time-dependent quest it
 * also starts a countdown whose completion reloads the whole list through the controller.
 * Selection is mirrored onto a toggle, and a toggle change caused by a touch notifies both the
 * selection callback and the controller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.Quests;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class QuestListItemView : MonoBehaviour, IConfigurable<QuestListItemViewConfig>, ICollectionViewElement, ISelectableElement
	{

        [SerializeField]
		private Toggle _toggle;
        [SerializeField]
		private Image _questImage;
        [SerializeField]
		private CountdownLabel _limitedTimer;
        [SerializeField]
		private RectTransform _newContainer;
        [SerializeField]
		private RectTransform _limitedTimeContainer;
        [SerializeField]
		private RectTransform _featuredContainer;
        [SerializeField]
		private RectTransform _dailyContainer;
		
		private QuestListCollectionViewController _controller;
		private bool _selected;

		public void Configure(QuestListItemViewConfig config)
		{
			_controller = config.controller;
			
			IQuest quest = config.quest;
			
			_questImage.AsyncLoadSprite(quest.GetData().icon);
			
			_newContainer.gameObject.SetActive(config.newBadgeVisible);
			
			_limitedTimeContainer.gameObject.SetActive(quest.IsTimeDependent);
			_featuredContainer.gameObject.SetActive(quest.IsFeatured);
			_dailyContainer.gameObject.SetActive(quest.IsRecurring);
			
			if(quest.IsTimeDependent)
			{
				_limitedTimer.SetupCountdown(quest.GetTimeRemaining(),UpdateTimeDependentUI, CountdownCompleteCallback);
			}
		}
		
		public void Cleanup()
		{
		}

		public int Index { get; set; }

		public bool Selected
		{
			get { return _selected; }
			set
			{
				_selected = value;
				_toggle.SetIsOn(_selected);
			}
		}

		public ElementSelectionCallback OnElementSelected { get; set; }

		public void UpdateTimeDependentUI(long timeLeft = 0)
		{
		}
		
		public void CountdownCompleteCallback() 
		{
			// Reloading rebuilds every cell, so the list is redrawn once this quest's time runs
			// out.
			_controller.ReloadData();
		}

		public void OnToggleValueChanged(bool enabled)
		{
			// A change that WasTouched does not report as a touch stops here, so neither the
			// selection callback nor the controller hears of it.
			if (!_toggle.WasTouched()) return;
			if(OnElementSelected != null)
			{
				OnElementSelected(this, enabled);
			}
			_controller.OnCellTapped(Index);
		}
	}
}
