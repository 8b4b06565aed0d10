/*
 * Relays the dialog's Yes and No button actions to the Callback delegates of the controller given
 * to Configure; the controller appends the dialog's Hide to both, so either button also closes the
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;

namespace Belsavel.UI
{
    /// <summary> 
    /// Confirmation Dialog for basic Yes/No Text Feedback. Utilizes GenericConfirmationViewController.
    /// </summary>
    [RequireComponent(typeof(Dialog))]
    public class GenericConfirmationView : MonoBehaviour, IConfigurable<GenericConfirmationViewController>
    {
        private GenericConfirmationViewController _controller;

        public void Configure(GenericConfirmationViewController inputController)
        {
            _controller = inputController;
        }

        public void ConfirmPositive()
        {
            _controller.confirmPositive();
        }

        public void ConfirmNegative()
        {
            _controller.confirmNegative();
        }
    }
}
