/*
 * One task cell and its config. Configure writes the title, the hint and a progress label of the
 * form progress/target. It shows the action button only when the task has an action, and shows the
 * skip button with its price only for a positive skip cost. It loads the task image and, once the
 * task is complete, hides the button container and shows the completion image. Both buttons pass
 * the cell's Index to the controller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{

	public class QuestTaskItemViewConfig
	{
		public QuestTaskCollectionViewController controller;
		public float taskProgress;
		public float taskTarget;
		public int skipCost;
		public bool isComplete;
		public string imageUrl;
		public string actionButtonText;
		public string title;
		public string hint;
		public bool hasAction;
	}

	public class QuestTaskItemView : MonoBehaviour, IConfigurable<QuestTaskItemViewConfig>, ICollectionViewElement
	{

        [SerializeField]
		private FontController _titleLabel;
        [SerializeField]
		private FontController _hintLabel;
        [SerializeField]
		private FontController _progressLabel;
        [SerializeField]
		private RectTransform _buttonContainer;
        [SerializeField]
		private Button _actionButton;
        [SerializeField]
		private FontController _actionButtonLabel;
        [SerializeField]
		private Button _skipButton;
        [SerializeField]
		private FontController _skipPriceLabel;
        [SerializeField]
		private Image _taskCompleteImage;
        [SerializeField]
		private Image _taskImage;
        [SerializeField]
		private RectTransform _invalidTaskContainer;

		private QuestTaskCollectionViewController _controller;

		public void Configure(QuestTaskItemViewConfig config)
		{
			_controller = config.controller;
			_titleLabel.text = config.title;
			_hintLabel.text = config.hint;
			// Both numbers are floats printed with ToString, so progress 3 of target 5 reads
			// "3/5".
			_progressLabel.text = config.taskProgress.ToString() + "/" + config.taskTarget.ToString();
			
			if(config.hasAction)
			{
				_actionButton.gameObject.SetActive(true);	
				_actionButtonLabel.text = config.actionButtonText;
			}
			else
			{
				_actionButton.gameObject.SetActive(false);
			}
			
			// A skip cost of 0 or less hides the skip button, so such a task cannot be skipped
			// from this cell.
			if(config.skipCost > 0)
			{
				_skipPriceLabel.text = config.skipCost.ToString();
				_skipButton.gameObject.SetActive(true);
			}
			else
			{
				_skipButton.gameObject.SetActive(false);
			}
			
			_taskImage.AsyncLoadSprite(config.imageUrl);
			_taskCompleteImage.gameObject.SetActive(config.isComplete);
			_buttonContainer.gameObject.SetActive(!config.isComplete);
		}
		
		public void Cleanup()
		{
		}

		public int Index  { get; set; }
		
		public void OnSkipButtonPressed()
		{
			_controller.SkipTaskAtIndex(this.Index);
		}
		
		public void OnActionButtonPressed()
		{
			_controller.PerformActionForTaskAtIndex(this.Index);
		}
	}
}
