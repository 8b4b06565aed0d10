/*
 * Drives a menu for switching environments. Start shows the current environment in a label. Each
 * environment click handler passes one BuildEnvironment to AppConfig's Environment setter, which
 * in debug builds saves it and quits the app. The back handler destroys the menu's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Core.Initialization
{

    public class EnvironmentSelector : MonoBehaviour
    {
        [SerializeField]
        private string _startupSceneName;
        [SerializeField]
        private Text _currentEnvLabel;

        void Start()
        {
            // The label is set only here and is not refreshed after a click.
            _currentEnvLabel.text = AppConfig.Instance.Environment.ToString();
        }

        public void OnClickLocal()
        {
            ChangeEnvironment(AppConfig.BuildEnvironment.LOCAL);
        }

        public void OnClickDevQa()
        {
            ChangeEnvironment(AppConfig.BuildEnvironment.DEV_QA);
        }

        public void OnClickWorkingQa()
        {
            ChangeEnvironment(AppConfig.BuildEnvironment.WORKING_QA);
        }
        
        public void OnClickStagingQa()
        {
            ChangeEnvironment(AppConfig.BuildEnvironment.STAGING_QA);
        }
        
        public void OnClickExternalQa()
        {
            ChangeEnvironment(AppConfig.BuildEnvironment.EXTERNAL_QA);
        }
        
        public void OnClickProd()
        {
            ChangeEnvironment(AppConfig.BuildEnvironment.PROD);
        }

        public void OnClickBack()
        {
            Destroy(this.gameObject);
        }

        void ChangeEnvironment(AppConfig.BuildEnvironment buildEnvironment)
        {
            // In non-debug builds the setter only logs an error, so the click changes nothing.
            AppConfig.Instance.Environment = buildEnvironment;
        }

        void LoadStartupScene()
        {
            Application.LoadLevel(_startupSceneName);
        }
    }

}
