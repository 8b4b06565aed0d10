/*
 * On a connection error reported by any API request, clears the scene's objects, stores the error
 * in a static field, and loads the error scene. Subscribes in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;
using Belsavel.Core.API;
 
namespace Belsavel.Core
{
    public class ConnectionErrorHandler : MonoBehaviour
    {
        /// <summary>
        /// Set only by the handler below. Read by ConnectionErrorPresenter, SharedInit and
        /// LoginController.UseAsyncLogin.
        /// </summary>
        public static ErrorMessage lastErrorMessage;
        
        public string connectionErrorScene = "ConnectionErrorScene";

        public ConnectionErrorHandler()
        {
        }
        
        void Awake()
        {
            StormAPI.OnAPIRequestError += HandleOnAPIRequestError;
        }
        
        void OnDestroy()
        {
            StormAPI.OnAPIRequestError -= HandleOnAPIRequestError;
        }

        protected void HandleOnAPIRequestError(IAPIRequest request, ResponseMessage response)
        {
            if (response.IsConnectionError)
            {
                GameObjectExtensions.DestroyAllObjectsInScene();
                lastErrorMessage = response.ErrorMessage;
                Application.LoadLevel(connectionErrorScene);
            }
        }
    }
}
