/*
 * Holds the error dialog's text and forwards retry presses to subscribers. The empty default
 * delegate lets the event fire with none attached, and a missing text reference turns message
 * updates into no-ops.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Belsavel.Core 
{
    public class ConnectionErrorView : MonoBehaviour
    {
        [SerializeField]
        Text errorMsgText;
        
        public event Action RetryButtonPressed = delegate{};
        
        public void HandleRetryButtonPressed()
        {
            RetryButtonPressed();
        }
        
        public void UpdateErrorMessage(string message)
        {
            if (errorMsgText == null)
            {
                return;
            }
            errorMsgText.text = message;
        }
    }
}
