/*
 * Fills a message dialog's header, message and button labels from a MessageViewController, and
 * forwards button presses to it. Configure must run before any button press, because the press
 * handlers call the controller directly.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.UI
{
    /// <summary> 
    /// Message like view with buttons. Header and message text strings can be passed in through the MessageViewController.
    /// </summary>
    public class MessageView : MonoBehaviour, IConfigurable<MessageViewController>
    {
        private MessageViewController _controller;

        [SerializeField]
        private FontController _headerText;
        [SerializeField]
        private FontController _messageText;
        [SerializeField]
        private FontController _positiveButtonText;
        [SerializeField]
        private FontController _negativeButtonText;

        public void Configure(MessageViewController inputController)
        {
            _controller = inputController;

            // Each label is written only if its field is assigned and the controller's text is
            // non-empty, so null or empty text keeps the label's existing text.
            if (_headerText != null && !string.IsNullOrEmpty(_controller.HeaderText))
            {
                _headerText.text = _controller.HeaderText;
            }

            if (_messageText != null && !string.IsNullOrEmpty(_controller.MessageText))
            {
                _messageText.text = _controller.MessageText;
            }

            if (_positiveButtonText != null && !string.IsNullOrEmpty(_controller.PositiveButtonText))
            {
                _positiveButtonText.text = _controller.PositiveButtonText;
            }

            if (_negativeButtonText != null && !string.IsNullOrEmpty(_controller.NegativeButtonText))
            {
                _negativeButtonText.text = _controller.NegativeButtonText;
            }
        }

        public void ConfirmNegativeButtonPressed()
        {
            _controller.ConfirmNegative();
        }

        public void ConfirmPositiveButtonPressed()
        {
            _controller.ConfirmPositive();
        }
    }
}
