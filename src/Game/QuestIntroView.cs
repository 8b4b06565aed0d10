/*
 * Holds the data a quest intro dialog needs and binds it to the dialog's image and labels. The
 * close button hands control back to the controller that configured the view.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
    public class QuestIntroViewConfig
    {
    	public string title;
    	public IntroViewMessage message;
    	public QuestIntroViewController controller;
    }

    public class QuestIntroView : MonoBehaviour, IConfigurable<QuestIntroViewConfig>
    {
    	[SerializeField]
    	private Image _guideImage;
    	[SerializeField]
    	private FontController _questTitleLabel;
    	[SerializeField]
    	private FontController _questDescriptionLabel;

        private QuestIntroViewController _controller;

        #region IConfigurable
        public void Configure(QuestIntroViewConfig config)
        {
            // Configure must run before OnClosePressed, because the close handler calls through
            // this stored controller.
            _controller = config.controller;

            _guideImage.AsyncLoadSprite(config.message.image);
            _questTitleLabel.text = config.title;
            _questDescriptionLabel.text = config.message.text;
        }
        #endregion

        #region IViewEventSubscriber
        public void OnClosePressed()
        {
            _controller.CloseDialog();
        }
        #endregion
    }
}
