/*
 * Builds the connection error dialog when its scene starts. It instantiates the prefab under the
 * canvas, shows the stored error code and message, and on retry clears the scene and loads the
 * login scene. The retry subscription made in Awake is removed in OnDestroy through the same
 * dialog object, found again by GetComponent.
 */
using UnityEngine;
using Belsavel.Core.API;
 
namespace Belsavel.Core
{
    public class ConnectionErrorPresenter : MonoBehaviour
    {
        public Canvas canvas;
        public GameObject dialogPrefab;
        public string loginScene = "LoginScene";

        private GameObject _dialogObject;

        public ConnectionErrorPresenter()
        {
        }
        
        void Awake()
        {
            // Without a canvas or prefab, no dialog is made and _dialogObject stays null, which
            // OnDestroy checks before unsubscribing.
            if (canvas == null)
            {
                return;
            }
            
            if (dialogPrefab == null)
            {
                return;
            }
            _dialogObject = GameObject.Instantiate(dialogPrefab);
            _dialogObject.transform.SetParent(canvas.transform, false);
            var view = _dialogObject.GetComponent<ConnectionErrorView>();
            view.RetryButtonPressed += HandleRetryButtonPressed;

            // Example: error code 7 with message "Timeout" is shown as "7: Timeout".
            string message = ConnectionErrorHandler.lastErrorMessage.code + ": " + ConnectionErrorHandler.lastErrorMessage.message; 
            view.UpdateErrorMessage(message);
        }
        
        void OnDestroy()
        {
            if (_dialogObject == null)
            {
                return;
            }
            var view = _dialogObject.GetComponent<ConnectionErrorView>();
            view.RetryButtonPressed -= HandleRetryButtonPressed;
        }

        protected void HandleRetryButtonPressed()
        {
            GameObjectExtensions.DestroyAllObjectsInScene();
            Application.LoadLevel(loginScene);
        }
    }
}
