/*
 * Binds the settings dialog. Configure stores the controller and fills the support id, the
 * version, the optional Facebook button text and the music, effects and notification toggles from
 * it, then reapplies both audio volumes from user settings. Button handlers forward each press to
 * the controller, which reads the toggles' new states back from this view's public fields.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Audio;

namespace Belsavel.Game
{
    public class SettingsView : MonoBehaviour, IConfigurable<SettingsViewController>
    {
        private SettingsViewController _controller;

        [SerializeField]
        private FontController _userIdLabel;
        [SerializeField]
        private FontController _supportIdLabel;
        [SerializeField]
        private FontController _versionLabel;
        [SerializeField]
        private FontController _fbConnectButtonText;

        /// <summary>
        /// These toggles are public because the controller reads isOn from them when a press is
        /// forwarded.
        /// </summary>
        [SerializeField]
        public Toggle musicToggle;
        [SerializeField]
        public Toggle sfxToggle;
        [SerializeField]
        public Toggle allLocalNotificationToggle;

        #region IConfigurable
        public void Configure(SettingsViewController controller)
        {
            _controller = controller;
            _supportIdLabel.text = controller.SupportId;
            _versionLabel.text = string.Format(AppSharedStrings.AppVersionFormat, controller.AppVersionNumber);
            
            //Don't touch fb text if there's no fb button
            if (_fbConnectButtonText.gameObject.activeSelf)
            {
                // The label is written only while its object is active, so a hidden button keeps
                // its old text.
                _fbConnectButtonText.text = controller.FBConnectButtonText;
            }
            musicToggle.SetIsOn(controller.IsMusicOn());
            sfxToggle.SetIsOn(controller.IsSFXOn());

            allLocalNotificationToggle.SetIsOn(controller.IsAllLocalNotificationOn());

            // Configure also runs after Facebook login and logout, so these volume updates repeat
            // then.
            Singleton<AudioController>.Instance.UpdateMusicVolumeWithUserSettings();
            Singleton<AudioController>.Instance.UpdateSFXVolumeWithUserSettings();
        }
        #endregion

        #region IViewEventSubscriber
        public void OnMusicPressed()
        {
            _controller.ToggleMusicButton();
        }

        public void OnSFXPressed()
        {
            _controller.ToggleSFXButton();
        }

        public void OnNotificationPressed()
        {
            _controller.ToggleAllLocalNotificationButton();
        }

        public void OnClosePressed()
        {
            _controller.CloseDialog();
        }

        public void OnHelpPressed()
        {
            _controller.ShowHelpDialog();
        }

        public void OnFBConnectPressed()
        {
            _controller.PressFBConnectButton();
        }
        #endregion
    }
}
