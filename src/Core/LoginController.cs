/*
 * Sends login requests through StormAPI and republishes each result as a static success or error
 * event. A login is refused while one is in flight or within one second of the last success. The
 * request carries the system data version and patch id last reported by game context updates.
 * Update also starts a login by itself once the time since the last success exceeds
 * TimedOutLoginDelay, retrying no sooner than a delay that doubles after each error and resets on
 * success. All times are whole seconds of real time since startup.
 */
using System.Collections.Generic;
using Belsavel.Core.API;
using Belsavel.Core.AppConstants;
using Belsavel.Core.GameContext;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core {
    public class LoginController : Singleton<LoginController>, IAPIRequestObserver
    {
        public static event StormAPI.APIRequestCallback OnLoginSuccess = delegate(IAPIRequest a, ResponseMessage b) {};
        public static event StormAPI.APIRequestCallback OnLoginError = delegate(IAPIRequest a, ResponseMessage b) {};

        /// <summary>
        /// Seconds: minimum gap after a successful login, default timed-out delay (14400), first
        /// retry delay, and retry delay cap (3600).
        /// </summary>
        const int kMinTimeBetweenLogins = 1;
        const int kDefaultTimedOutLoginDelay = 4 * 60 * 60;
        const int kDefaultTimedOutLoginRetryDelay = 60;
        const int kMaxTimedOutLoginRetryDelay = 60 * 60;
        
        public Text statusText;

        [SerializeField]
        private bool _useAsyncLogin = false;
        
        public bool UseAsyncLogin
        {
            get
            {
                // Reads false whenever a connection error has been stored, whatever value was set.
                return _useAsyncLogin && ConnectionErrorHandler.lastErrorMessage == null;
            }
            set
            {
                _useAsyncLogin = value;
            }
        }

        /// <summary>
        /// Latest values from game context updates; while unset, the request sends "0" and an empty
        /// patch id.
        /// </summary>
        private string _systemDataVersion;
        private string _systemDataPatchId;
        
        /// <summary>
        /// Zero at Awake, so before any success the timed-out check counts from startup.
        /// </summary>
        private int _lastLoginTime;
        private int _lastTimedOutLoginAttemptTime;
        /// <summary>
        /// Starts at 60, doubles on each error, and returns to 60 on success.
        /// </summary>
        private int _timedOutLoginRetryDelay;
        
        private bool _isLoggingIn;
        
        /// <summary>
        /// Uses the shared constant only when it is available and positive; otherwise 14400
        /// seconds.
        /// </summary>
        public int TimedOutLoginDelay
        {
            get
            {
                if (SharedConstants.Instance.IsAvailable() && SharedConstants.Instance.TimedOutLoginDelay > 0)
                {
                    return SharedConstants.Instance.TimedOutLoginDelay;
                }
                return kDefaultTimedOutLoginDelay;
            }
        }
        
        void Awake()
        {
            GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;

            _lastLoginTime = 0;
            _isLoggingIn = false;
            _lastTimedOutLoginAttemptTime = 0;
            _timedOutLoginRetryDelay = kDefaultTimedOutLoginRetryDelay;
        }
        
        protected  override void OnDestroy()
        {
            GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
            base.OnDestroy();
        }
        
        protected void Update()
        {
            if (ShouldPerformTimedOutLogin())
            {
                PerformTimedOutLogin();
            }
        }
        
        private void PerformTimedOutLogin()
        {
            _lastTimedOutLoginAttemptTime = (int)Time.realtimeSinceStartup;
            Login();
        }
        
        /// <summary>
        /// Example with defaults: last success at 100 makes a timed-out login due after 14500. If
        /// that attempt at 14501 fails, the next waits until after 14501 + 120.
        /// </summary>
        private bool ShouldPerformTimedOutLogin()
        {
            int now = (int)Time.realtimeSinceStartup;
            return !_isLoggingIn
                            && (now - _lastLoginTime) > TimedOutLoginDelay
                            && now > (_lastTimedOutLoginAttemptTime + _timedOutLoginRetryDelay);
        }

        /// <summary>
        /// Keys missing from an update keep the stored value; a non-string value becomes null.
        /// </summary>
        private void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys)
        {
            if (updatedKeys.ContainsKey("SystemDataVersion"))
            {
                _systemDataVersion = updatedKeys["SystemDataVersion"] as string;
            }
            if (updatedKeys.ContainsKey("SystemDataPatchId"))
            {
                _systemDataPatchId = updatedKeys["SystemDataPatchId"] as string;
            }
        }

        public void Login()
        {
            if (!CanLogin())
            {
                return;
            }

            // Set before sending so Update and repeat calls cannot start another request until
            // this one reports through OnAPIRequestSuccess or OnAPIRequestError.
            _isLoggingIn = true;

            LoginMessage message = new LoginMessage();
            message.systemDataVersion = !string.IsNullOrEmpty(_systemDataVersion) ? _systemDataVersion : "0";
            message.systemDataPatchId = !string.IsNullOrEmpty(_systemDataPatchId) ? _systemDataPatchId : string.Empty;

            StormAPI.Instance.PerformRequest(message, this);
            
            if (Debug.isDebugBuild && statusText != null)
            {
                statusText.text = "Loading...";
                statusText.color = Color.black;
            }
        }
        
        private bool CanLogin()
        {
            if (_isLoggingIn)
            {
                return false;
            }
            
            // Measured from the last success only; errors leave _lastLoginTime unchanged, so a
            // failed login can be retried at once.
            int timeSinceLastLogin = (int)Time.realtimeSinceStartup - _lastLoginTime;
            if (timeSinceLastLogin < kMinTimeBetweenLogins)
            {
                return false;
            }
            return true;
        }

        #region IAPIRequestObserver implementation
        public void OnAPIRequestSuccess(IAPIRequest request, ResponseMessage response)
        {
            if (Debug.isDebugBuild && statusText != null)
            {
                statusText.text = "Success!";
                statusText.color = Color.green;
            }
            
            // The success time both throttles manual logins and restarts the timed-out login
            // countdown.
            _lastLoginTime = (int)Time.realtimeSinceStartup;
            _isLoggingIn = false;
            _timedOutLoginRetryDelay = kDefaultTimedOutLoginRetryDelay;

            OnLoginSuccess(request, response);
        }

        public void OnAPIRequestError(IAPIRequest request, ResponseMessage response)
        {
            if (Debug.isDebugBuild && statusText != null)
            {
                statusText.text = "Error: " + response.ErrorMessage.message;
                statusText.color = Color.red;
            }
            
            _isLoggingIn = false;

            // Need to back this off on successive requests.
            if(_timedOutLoginRetryDelay < kMaxTimedOutLoginRetryDelay)
            {
                _timedOutLoginRetryDelay *= 2;
            }
            
            OnLoginError(request, response);
        }
        #endregion
    }
}
