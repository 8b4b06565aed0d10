/*
 * Holds a message dialog's texts, prefab name and button callbacks, all fixed at construction.
 * Present queues ShowView with ViewPresentationManager. ShowView creates the dialog from the
 * prefab, lets its MessageView read the texts, and subscribes this controller to the dialog's
 * events. When the dialog is dismissed, OnViewDismiss pops the presentation entry that Present
 * pushed and unsubscribes.
 */
using System;
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.UI
{
    /// <summary> 
    /// Message like view with buttons. Header and message text strings can be passed in through this controller.
    /// </summary>
    public class MessageViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private readonly string _headerText;
        private readonly string _messageText;
        private readonly string _positiveButtonText;
        private readonly string _negativeButtonText;
        private readonly string _prefabName;
        private readonly Action _confirmPositive;
        private readonly Action _confirmNegative;

        public MessageViewController(string header = null, string message = null, 
            string prefabName = "MessageDialog", string positiveButtonText = null, string negativeButtonText = null,
		                            Action confirmPositiveCallback = null, Action confirmNegativeCallback = null)
        {
            _headerText = header;
            _messageText = message;
            // Null callbacks become no-ops, so ConfirmPositive and ConfirmNegative can invoke them
            // without a check.
            _confirmPositive = confirmPositiveCallback ?? (() => { });
            _confirmNegative = confirmNegativeCallback ?? (() => { });
            _positiveButtonText = positiveButtonText;
            _negativeButtonText = negativeButtonText;
            _prefabName = prefabName;
        }

        public string HeaderText
        {
            get { return _headerText; }
        }

        public string MessageText
        {
            get { return _messageText; }
        }

        public string PositiveButtonText
        {
            get { return _positiveButtonText; }
        }

        public string NegativeButtonText
        {
            get { return _negativeButtonText; }
        }

        public static void Present(MessageViewController controller, ViewPresentation type)
        {
            //Use view presentation manageR to determine when the view should be shown
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type, 0);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>(_prefabName, delegate(Dialog dialog)
            {
                MessageView messageView = dialog.GetComponent<MessageView>();
                // The prefab must carry a MessageView for this call to have a target.
                messageView.Configure(this);

                // Android Back Key
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();

                // Subscription (observer pattern)
                dialog.SubscribeToViewEvents(this);

                dialog.Show();
            });
        }

        //callback from Dialog on dismiss
        public void OnViewDismiss(GameObject view)
        {
            // When the manager instance is gone by dismissal time, the pop is skipped.
            if (Singleton<ViewPresentationManager>.Instance != null)
            {
                Singleton<ViewPresentationManager>.Instance.Pop();
            }

            // Unsubscribes through the view's ViewShowHideHelper, which the dismissed view must
            // carry.
            view.GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }

        public void ConfirmNegative()
        {
            _confirmNegative();
        }

        public void ConfirmPositive()
        {
            _confirmPositive();
        }

    }
}
