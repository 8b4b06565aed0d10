using UnityEngine;
using Belsavel.Core;

namespace Belsavel.UI
{
    /// <summary> 
    /// Message like view with no buttons (nothing to intereact with). Meant for passive communication to the user with no dismiss method. Dismissal should come from a call to static ProcessingViewController.Dismiss() by the interested third party. 
    /// </summary>
    public class ProcessingViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        /// <summary>
        /// At most one processing dialog at a time; further Present calls while it is set are
        /// ignored without notice.
        /// </summary>
        private static ProcessingViewController _instance;
        private Dialog _dialog;
        private string _dialogName;
        private bool _doNotShow;

        /// <summary>
        /// There are no buttons, and the back key is a no-op, so Dismiss is the only way to close
        /// it.
        /// </summary>
        public ProcessingViewController(string dialogName = "ProcessingViewDialog")
        {
            _dialogName = dialogName;
            _doNotShow = false;
        }

        public static void Present(ProcessingViewController controller, ViewPresentation type)
        {
            if (_instance == null)
            {
                _instance = controller;

                //Use view presentation manageR to determine when the view should be shown
                Singleton<ViewPresentationManager>.Instance.Push(_instance.ShowView, type, 0);
            }
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>(_dialogName, delegate(Dialog dialog)
            {
                // Creation is asynchronous; a Dismiss that arrives before this point only sets
                // _doNotShow, so the created dialog is never shown and the slot is freed.
                if (!_doNotShow)
                {
                    _dialog = dialog;

                    // Subscription (observer pattern)
                    _dialog.SubscribeToViewEvents(this);

                    // Android Back Key, no-op because we don't want the user to be able to interact
                    _dialog.GetOrAddComponent<AndroidBackNoOpBehavior>();

                    _dialog.Show();
                }
                else
                {
                    // Dismissed before the dialog was created
                    _instance = null;
                    Singleton<ViewPresentationManager>.Instance.Pop();
                    Object.Destroy(dialog.gameObject);
                }
            });
        }

        public static void Dismiss()
        {
            if (_instance != null)
            {
                if (_instance._dialog != null)
                {
                    _instance._dialog.Hide();
                }
                else
                {
                    // No dialog exists yet, so the dismissal is recorded and carried out once
                    // creation finishes.
                    _instance._doNotShow = true;
                }
            }
        }

        //callback from Dialog on dismiss
        public void OnViewDismiss(GameObject view)
        {
            if (Singleton<ViewPresentationManager>.Instance != null)
            {
                Singleton<ViewPresentationManager>.Instance.Pop();
            }
            // _instance is cleared last, so a new Present is accepted only after full cleanup.
            _dialog.UnsubscribeToViewEvents(this);
            _dialog = null;
            _instance = null;
        }
    }
}
