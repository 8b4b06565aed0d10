/*
 * Fills the help dialog's body label from a text asset when the component starts, and opens the
 * terms and privacy pages in the system browser from two button handlers.
 */
using UnityEngine;
using Belsavel.UI;

namespace Belsavel.Game
{
    public class HelpView : MonoBehaviour
    {
        [SerializeField]
        private FontController _bodyText;
        [SerializeField]
        private TextAsset _helpAndroidText;
        [SerializeField]
        private TextAsset _helpiOSText;

    	// Use this for initialization
    	void Start () {
            _bodyText.text = _helpAndroidText.text;
    	}

        public void OpenTermsURL()
        {
            Application.OpenURL("http://www.publisher.example/terms");
        }

        public void OpenPrivacyURL()
        {
            Application.OpenURL("http://www.publisher.example/privacy");
        }
    }
}
