/*
 * Runs the settings dialog. It queues and shows the dialog with the HUD hidden, subscribes to
 * profile login and logout events so the view is reconfigured when the connection changes, and
 * supplies the values the view displays. Music and effects changes are written to user info and
 * applied to audio at once. The notification choice is held locally and written only when the
 * dialog closes. Dismissal unsubscribes the profile handlers, pops the presentation queue and
 * removes the hidden HUD state.
 */
using System;
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;
using Belsavel.Core.Initialization;
using Belsavel.Social;
using Soomla.Profile;
using Belsavel.Audio;

namespace Belsavel.Game
{
    public class SettingsViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private SettingsView _settingsView;
        /// <summary>
        /// Local copy of the notification setting, loaded when the dialog shows. Toggling changes
        /// only this value until CloseDialog.
        /// </summary>
        private bool _notificationEnabled;

    	public static void Present(SettingsViewController controller, ViewPresentation type)
    	{
    		Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
    	}
    	
    	private void ShowView()
    	{
            ViewManagerRegistry.MainViewManager.Create<Dialog>("SettingsDialog", dialog => {
                Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);

                // These handlers are added once per show and removed again in OnViewDismiss.
                ProfileEvents.OnLoginFinished += FBLoggedIn;
                ProfileEvents.OnLogoutFinished += FBLoggedOut;

                // Must be read before Configure, because the view's notification toggle takes its
                // state from IsAllLocalNotificationOn.
                _notificationEnabled = Singleton<UserInfo>.Instance.AllLocalNotificationEnabled;

                _settingsView = dialog.GetComponent<SettingsView>();
                _settingsView.Configure(this);

    			dialog.SubscribeToViewEvents(this);
    			dialog.Show();
    		});
    	}
    	
        #region IViewEventSubscriber
    	public void OnViewDismiss(GameObject view)
    	{
            ProfileEvents.OnLoginFinished -= FBLoggedIn;
            ProfileEvents.OnLogoutFinished -= FBLoggedOut;

            if (Singleton<ViewPresentationManager>.Instance != null)
            {
                Singleton<ViewPresentationManager>.Instance.Pop();
            }
            if (Singleton<HUDStack>.Instance != null)
            {
                Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);
            }

    		view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
    	}

        #endregion

        public bool IsMusicOn()
        {
            return Singleton<UserInfo>.Instance.MusicSoundEnabled;    
        }
        public bool IsSFXOn()
        {
            return Singleton<UserInfo>.Instance.EffectsSoundEnabled;    
        }
        
        public bool IsAllLocalNotificationOn()
        {
            return _notificationEnabled;
        }
        
        public void ToggleMusicButton()
        {
            // Reads the toggle's current state instead of flipping the stored value, so the
            // setting follows what the toggle shows.
            Singleton<UserInfo>.Instance.MusicSoundEnabled = _settingsView.musicToggle.isOn;

            Singleton<AudioController>.Instance.UpdateMusicVolumeWithUserSettings();
        }

        public void ToggleSFXButton()
        {
            Singleton<UserInfo>.Instance.EffectsSoundEnabled = _settingsView.sfxToggle.isOn;

            Singleton<AudioController>.Instance.UpdateSFXVolumeWithUserSettings();
        }

        public void ToggleAllLocalNotificationButton()
        {
            _notificationEnabled = _settingsView.allLocalNotificationToggle.isOn;
        }

        public void CloseDialog()
        {
            // Set after it's closed to reduce heat
            if (Singleton<UserInfo>.Instance.AllLocalNotificationEnabled != _notificationEnabled)
            {
                // Written only when it differs from the stored value. For example, toggling off
                // and then on again leaves user info untouched.
                Singleton<UserInfo>.Instance.AllLocalNotificationEnabled = _notificationEnabled;
            }

            _settingsView.GetComponent<Dialog>().Hide();
        }

        public void ShowHelpDialog()
        {
            HelpViewController.Present(new HelpViewController(), ViewPresentation.Immediate);
        }

        public void PressFBConnectButton()
        {
            // When connected, this logs out and FBLoggedOut reconfigures the view. Otherwise a
            // processing dialog is shown and a login starts, and the view is refreshed when the
            // profile login event arrives.
            if (Singleton<FacebookHelper>.Instance.IsConnected)
            {
                Singleton<FacebookHelper>.Instance.Logout(FBLoggedOut, null);
            }
            else
            {
                // show FBLoginProcessingDialog
                FBLoginProcessingViewController.Present(new FBLoginProcessingViewController("FBLoginProcessingDialog"), ViewPresentation.Immediate);
                
                Singleton<FacebookHelper>.Instance.Login(FBLoginSuccess, null);
            }
        }

        public void FBLoginSuccess(Belsavel.Social.FBUserProfile profile)
        {
        }

        private void FBLoggedIn(UserProfile profile, string payload)
        {
            _settingsView.Configure(this);
        }

        /// <summary>
        /// The optional parameter lets this method serve both as the logout callback and as the
        /// profile logout handler.
        /// </summary>
        private void FBLoggedOut(Provider provider = null)
        {
           _settingsView.Configure(this);
        }

        public string SupportId
        {
            get
            {
                // Formats the user's mob id into the shared support string.
                return string.Format(AppSharedStrings.MobId, Singleton<AppUserInfo>.Instance.UserInfo.mobId);
            }
        }

        public string FBConnectButtonText
        {
            get
            {
                // The label offers logout while connected and connect otherwise.
                if (Singleton<FacebookHelper>.Instance.IsConnected)
                {
                    return AppSharedStrings.FBLogoutButtonString;
                }
                else
                {
                    return AppSharedStrings.FBConnectButtonString;
                }
            }
        }

        public string AppVersionNumber
        {
            get
            {
                return AppConfig.Instance.Version.ToString();
            }
        }
    }
}
